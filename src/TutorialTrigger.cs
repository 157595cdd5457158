/*
 * Shows a tutorial hint on PlayPanel while something is inside this trigger. Entering creates the
 * hint from tutorialPrefab, aims it at this transform and records it in a static list shared by
 * all triggers. Leaving removes and destroys it, and RemoveAll clears every recorded hint at once.
 */
using UnityEngine;
using System.Collections;

public class TutorialTrigger : MonoBehaviour
{
    static ArrayList tutorialArray = new ArrayList();

    public GameObject tutorialPrefab;
    /// <summary>
    /// 拿到提示
    /// </summary>
    private GameObject tutorial;

    public bool once = false;

    void OnTriggerEnter()
    {
        // A hint destroyed here or by RemoveAll tests false, so re-entering makes a new one.
        if (!tutorial)
        {
            tutorial = NGUITools.AddChild(PlayPanel.self.gameObject, tutorialPrefab);
            tutorial.GetComponent<TutorialItem>().SetTarget(transform);

            tutorialArray.Add(tutorial);
        }
    }

    void OnTriggerExit()
    {
        if (tutorial)
        {
            tutorialArray.Remove(tutorial);
            Destroy(tutorial);
            // With once set, the collider is turned off after the first exit, so the hint never
            // returns.
            if (once)
                collider.enabled = false;
        }
    }

    public static void RemoveAll()
    {
        // Walks backward so RemoveAt does not shift entries not yet visited.
        for (int i = tutorialArray.Count - 1; i >= 0; i--)
        {
            // Entries are cast back to GameObject because ArrayList stores plain objects.
            GameObject hint = (GameObject)tutorialArray[i];
            tutorialArray.RemoveAt(i);
            // A hint on screen that paused the game gives the time back before it goes.
            TutorialItem item = hint ? hint.GetComponent<TutorialItem>() : null;
            if (item && item.doPause && hint.activeSelf)
                item.Close();
            Destroy(hint);
        }
    }
}
