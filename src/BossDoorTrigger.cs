using UnityEngine;

/// <summary>
/// Door of the boss room; OpenDoor (on the boss's death) moves it to the open position.
/// </summary>
public class BossDoorTrigger : MonoBehaviour
{
    public Transform door;
    public Transform openPos;
    public float moveSpeed = 5f;
    bool opening;

    public void OpenDoor()
    {
        opening = true;
    }

    void Update()
    {
        if (!opening || door == null || openPos == null)
            return;
        door.position = Vector3.MoveTowards(door.position, openPos.position, moveSpeed * Time.deltaTime);
        if (door.position == openPos.position)
            opening = false;
    }
}
