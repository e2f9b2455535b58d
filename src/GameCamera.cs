/*
 * Follows a target transform, or a fixed point when no target is set, smoothing moves with
 * SmoothDamp. Unless freeMotion or disableConstraints is set, a height limit ratchets upward, so
 * the camera never drops far below the highest point it has followed.
 */
using UnityEngine;

/// <summary>
/// Creates Smooth motion effects for camera
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour {
    public bool enabled = true;
    public bool freeMotion;
    Camera kamerka;
    public float dampTime = 0.07f;
    private Vector3 velocity = Vector3.zero;
    public float aspectRatioMod;
    public Transform target;
    public Vector3 targetPos=Vector3.zero;
    public bool disableConstraints;

    private float cameraHeightLimit;

    void Awake() {
        kamerka = this.GetComponent<Camera>();
        // Only the height is cast, so the division is done in floats: 1920 by 1080 with a modifier
        // of 5 gives about 8.9.
        kamerka.orthographicSize = (float)Screen.height/Screen.width*aspectRatioMod;
    }

    void FixedUpdate() {
        if (enabled) {
            if (!GameControl.isGamePaused || disableConstraints) {
                Vector3 destination=Vector3.zero;
                if (target) {
                    destination = calculateDestinationForTarget();
                }
                else {
                    destination = calculateDestinationForTargetPos();
                }
                if (destination.y > cameraHeightLimit || freeMotion || disableConstraints) {
                    if (!freeMotion && !disableConstraints) {
                        // After a destination of 20 the limit becomes 12, so a later destination
                        // of 11 is ignored and 13 is still followed.
                        cameraHeightLimit = Mathf.Max(destination.y - 8, cameraHeightLimit);
                    }
                    transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
                }
            }
        }

    }

    public void resetDampTime() {
        dampTime = 0.07f;
    }

    //ustawia aktualna pozycje kamery
    public void setPositionToDestinationTarget() {
        if(target){
            transform.position = calculateDestinationForTarget();
        }
    }
    public void setPositionToDestinationTargetPos() {
        transform.position = calculateDestinationForTargetPos();
    }
    public Vector3 calculateDestinationForTargetPos() {
        var coord = kamerka.WorldToViewportPoint(targetPos);
        // Puts targetPos at the centre of the view; x is then forced to 0 so the camera stays
        // horizontally centred.
        var offset = targetPos - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, coord.z));
        var result = transform.position + offset;

        result.x = 0;

        return result;
    }


    //funkcja zwracajaca pozycje kamery w zaleznosci od aktualnej pozycji obiektu
    public Vector3 calculateDestinationForTarget() {
        Vector3 followPos = target.position;

        if (!disableConstraints) {
            // The floor keeps the camera from following the target below 2.82.
            followPos.y = Mathf.Max(2.82f, followPos.y);

        }


        var coord = kamerka.WorldToViewportPoint(followPos);
        // Puts the target 27 percent up from the bottom of the view, leaving more room above it.
        var offset = followPos - Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.27f, coord.z));
        var result = transform.position + offset;

        result.x = 0;

        return result;
    }

    /// <summary>
    /// Switches to centring on a point 5 above the given height with slow damping; resetDampTime
    /// restores the normal speed.
    /// </summary>
    public void snapToHeight(float height) {
        targetPos = new Vector3(0, height+5, 0);
        target = null;
        dampTime = 1.0f;
    }
}
