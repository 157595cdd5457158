/*
 * When landed on, waits delay seconds, plays its animation to the end, then plays the sound on the
 * parent's AudioSource, spawns the effect and hides itself. isTrigger limits this to once per
 * reset.
 */
using UnityEngine;
using System.Collections;

public class FloatStone : MonoBehaviour
{
    public GameObject fxPrefab;
    public float delay;
    public AudioClip sound;
    bool isTrigger;

    void OnGrounded()
    {
        if (isTrigger)
            return;
        isTrigger = true;
        StartCoroutine(OnPlay());

    }

    IEnumerator OnPlay()
    {
        yield return new WaitForSeconds(delay);
        animation.Play();
        // Waits one frame before polling isPlaying so the freshly started animation is seen as
        // running.
        yield return 1;
        while(animation.isPlaying)
            yield return 1;
        GameTools.PlayEff(transform.parent.gameObject.audio, sound);
        Instantiate(fxPrefab, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }


    void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    void ResetState()
    {
        gameObject.SetActive(true);
        isTrigger = false;
    }
}
