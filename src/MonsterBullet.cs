/*
 * Moves a projectile by moveSpeed times mdir each physics step and destroys it after destroyTime
 * seconds or on its first qualifying contact. If it touches the player while their
 * invincibleStopTime is negative, it plays their hit effect and calls OnHurt with mdir. If it
 * touches any layer in destoryLayer, it is simply removed. Both paths play the sound and spawn the
 * optional explosion.
 */
using UnityEngine;

public class MonsterBullet : MonoBehaviour {
    public Vector3 moveSpeed;
    public LayerMask destoryLayer;
    public AudioClip destorySound;
    public GameObject destoryExplode;
    public GameObject hitParitcle;
    public float destroyTime = 3.0f;



    int mdir = 1;

	// Use this for initialization
	void Awake () {
	}

    public void SetMdir(int dir)
    {
        mdir = dir;
    }

	// Update is called once per frame
	void Update () {
	    destroyTime -= Time.deltaTime;
        if(destroyTime < 0)
       {
           GameObject.Destroy(gameObject);
       }
	}
    
    void FixedUpdate()
    {
        // The offset is added per physics tick, not per second, so the bullet's speed depends on
        // the fixed timestep.
        transform.position += moveSpeed * mdir;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.self.gameObject && PlayerControl.self.invincibleStopTime < 0)
        {
            PlayerControl.self.PlayHitEffect(hitParitcle);

            PlayerControl.self.OnHurt(mdir);
            GameObject.Destroy(gameObject);
            NGUITools.PlaySound(destorySound, GameRecordUtil.EffectVolumn);
            if(destoryExplode != null)
            {
                GameObject.Instantiate(destoryExplode, transform.position, Quaternion.identity);
            }
        }
        else
        {
            // Layer test: an object on layer 8 matches only when bit 8 of the mask is set.
            bool isHit = ((int)destoryLayer & (1 << other.gameObject.layer)) != 0;
            if(!isHit)
                return;

            GameObject.Destroy(gameObject);
            NGUITools.PlaySound(destorySound, GameRecordUtil.EffectVolumn);
            if (destoryExplode != null)
            {
                GameObject.Instantiate(destoryExplode, transform.position, Quaternion.identity);
            }
        }
    }
}
