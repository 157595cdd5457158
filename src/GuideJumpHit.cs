using UnityEngine;

/// <summary>
/// Jump tutorial overlay; self is set while it is open. DemoPanel's jump button closes it.
/// </summary>
public class GuideJumpHit : MonoBehaviour
{
    public static GuideJumpHit self;

    void OnEnable()
    {
        self = this;
    }

    void OnDisable()
    {
        if (self == this)
            self = null;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
