/*
 * A checkpoint the player activates by entering it. The first entry makes it the static current
 * point and sends InitReset to every object in resetObjects, whose handlers can add themselves to
 * resetAction. ResetObject later calls every handler subscribed that way.
 */
using UnityEngine;

public class ResurrectPoint : MonoBehaviour
{
    /// <summary>
    /// 当前存活点
    /// </summary>
    public static ResurrectPoint current;

    public static Transform tr;

    /// <summary>
    /// 需要重置的东西的数组，数组里有关该存活点的信息
    /// </summary>
    public GameObject[] resetObjects;

    public int resurrectId; //此点
    public int videoId;     //此点

    private bool isActive = false;

    public event System.Action resetAction;

    void OnTriggerEnter(Collider other)
    {
        // isActive makes each point register its reset objects only once.
        if (other.gameObject != PlayerControl.self.gameObject || isActive)
        {
            return;
        }
        isActive = true;

        tr = transform;
        current = this;
        InitResetObject();
    }

    /// <summary>
    /// 初始化需要重制的物体的信息
    /// </summary>
    private void InitResetObject()
    {
        for (int i = 0; i < resetObjects.Length; i++)
        {
            bool wasActive = resetObjects[i].activeSelf;     //保存物体原来的激活状态
            // BroadcastMessage reaches only active objects, so each one is switched on for the
            // call and then put back to its saved state.
            resetObjects[i].SetActive(true);
            resetObjects[i].BroadcastMessage("InitReset", current, SendMessageOptions.DontRequireReceiver);
            resetObjects[i].SetActive(wasActive);            //重新改变到原来的激活状态
        }
    }

    /// <summary>
    /// 需要重制的物体，重制
    /// </summary>
    public void ResetObject()
    {
        // With no subscribers the event is null, so the check avoids calling it.
        if (resetAction!=null)
        {
            resetAction();
        }
    }
}
