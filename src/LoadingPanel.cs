using UnityEngine;

/// <summary>
/// Loading screen ("Panel_LOADING"): shows the progress of a level load, then panel next.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public UISlider progress;
    AsyncOperation op;
    string next;
    bool destroyOnDone;

    public void setNextPanel(AsyncOperation op, string next, bool destroyOnDone)
    {
        this.op = op;
        this.next = next;
        this.destroyOnDone = destroyOnDone;
    }

    void Update()
    {
        if (op == null)
            return;
        progress.value = op.progress;
        if (!op.isDone)
            return;
        op = null;
        UIManager.instance.ShowPanel(next);
        UIManager.instance.HidePanel(gameObject.name, destroyOnDone);
    }
}
