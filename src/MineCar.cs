/*
 * Once activated, the cart moves in +x at speed until its x reaches end.x. Each frame it casts a
 * ray straight down to stay 1 unit above the hit surface and turns toward the surface normal.
 * ResetState, hooked to a resurrect point, returns it to start's pose.
 */
using UnityEngine;

public class MineCar : MonoBehaviour
{
    public Transform start;
    public Transform end;
    public float speed;
    public float rotateSpeed;
    public AudioClip activeSound;
    bool isActive;

    void Awake()
    {
        ResetState();
    }

    public void Active()
    {
        if (!isActive)
        {
            isActive = true;
            GameTools.PlayEff(audio, activeSound);
        }
    }

    void Update()
    {
        if (!isActive)
            return;
        Ray r = new Ray(transform.position, Vector3.down);
        RaycastHit hit;

        // The cart stops once its x is at or past end.x. If the ray hits nothing, it does not move
        // that frame.
        if(transform.position.x < end.position.x)
        if (Physics.Raycast(r, out hit, float.MaxValue))
        {
            // z is forced to 0, keeping the cart on the play plane.
            transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, hit.point.y + 1, 0);
            Quaternion q = Quaternion.LookRotation(transform.forward, hit.normal);
            // Turns at most rotateSpeed degrees per second toward upright on the slope.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, q, Time.deltaTime * rotateSpeed);
        }

    }

    void InitReset(ResurrectPoint rp)
    {
        rp.resetAction += ResetState;
    }

    public void ResetState()
    {
        transform.position = start.position;
        transform.rotation = start.rotation;
        isActive = false;
    }
}
