/*
 * Hides its child objects until the player enters, then shows them and records itself as the
 * current scene trigger. Awake caches the children present at that time, so children added later
 * are not switched. A ResurrectPoint's InitReset broadcast subscribes ResetState, which re-arms
 * the trigger without hiding the children again.
 */
using UnityEngine;

public class SceneTrigger : MonoBehaviour
{
    /// <summary>
    /// 当前场景切换点
    /// </summary>
    public static SceneTrigger current;

    [HideInNormalInspector]
    public GameObject[] objects;

    void Awake()
    {
        // 缓存起来
        objects = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            objects[i] = transform.GetChild(i).gameObject;
        }

        // 一开始隐藏所有
        Activate(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == PlayerControl.self.gameObject)
        {
            // Disabling the collider makes the activation happen once, until ResetState turns it
            // back on.
            collider.enabled = false;       //关碰撞

            Activate(true);

            //保存当前场景
            current = this;
        }
    }

    void Activate(bool state)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(state);
        }
    }
    /// <summary>
    /// 与存活点绑定
    /// </summary>
    /// <param name="rp">存活点，用来获得重制委托</param>
    private void InitReset(ResurrectPoint rp)
    {
        // Reached by name through ResurrectPoint's BroadcastMessage, which passes the point whose
        // reset event this joins.
        rp.resetAction += ResetState;
    }
    /// <summary>
    /// 重制
    /// </summary>
    public void ResetState()
    {
        collider.enabled = true;
    }
}
