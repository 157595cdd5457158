/*
 * Spreads the mission's required number of pet traps over the spawn points in a level. The static
 * counters are shared by every instance. Each Awake counts one spawn point and reads the target
 * count from the current mission's task (0 with no task). Each Start then decides for its own
 * point, which relies on every Awake running before the first Start.
 */
using UnityEngine;
using LanbeRa;

public class PetTrapCreate : MonoBehaviour
{
    public GameObject trap;

    static int mCreateCount = 0;
        static int mTotalCount = 0;
        static int mCurrentCount = 0;
        static int mCurrentIndex = 0;
    public void Awake()
    {
        mTotalCount++;
        TaskConfig task = ConfigManager.Instance.GetTaskConfig(TSingleton<TmpRecordMgr>.Instance.CurrentMission);
        mCreateCount = task==null?0:task.need;
    }

    // Use this for initialization
    void Start()
    {
        mCurrentIndex++;

        bool bCreate = false;

        if (mTotalCount > mCurrentIndex)
        {
            // Chance is the traps still needed over the spawn points left after this one; e.g.
            // with need 2, 5 points and none spawned, the first point gets 2/4 = 0.5.
            float rate = 1.0f * (mCreateCount - mCurrentCount) / (mTotalCount - mCurrentIndex);
            float roll = Random.value;
            bCreate = rate > 0 && roll < rate;
        }
        else
        {
            // The last point, where the index equals the total, spawns whenever fewer traps than
            // needed exist.
            bCreate = mCurrentCount < mCreateCount;
        }
        if (bCreate)
        {
            mCurrentCount++;
            GameObject trapObject = Instantiate(trap) as GameObject;
            trapObject.transform.parent = this.gameObject.transform;
            trapObject.transform.localPosition = Vector3.zero;
            trapObject.transform.localRotation = Quaternion.identity;
        }
    }

    void OnDestroy()
    {
        // Destroying any one spawn point clears the shared counts; mCreateCount is set again by
        // the next Awake.
        mCurrentIndex = mCurrentCount = mTotalCount = 0;
    }
}
