/*
 * Camera follow: each physics step moves this object part of the way toward the target position
 * plus offset.
 */
using UnityEngine;

public class Camera_Movement : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float smoothFactor;

    private void FixedUpdate()
    {
        following();
    }

    private void following()
    {
        Vector3 targetPos = target.position + offset;
        // t = smoothFactor * fixedDeltaTime, e.g. 5 * 0.02 = 0.1, closes a tenth of the remaining
        // gap per step.
        Vector3 smoothedPos = Vector3.Lerp(this.transform.position, targetPos, smoothFactor * Time.fixedDeltaTime);

        this.transform.position = smoothedPos;
    }
}
