/*
 * Turns this object's transform to follow the device gyroscope while enabled, and tracks how
 * gravity drifts from a baseline. AttachGyro must run first: it sets the calibration from the
 * current attitude, sets the camera base from the current heading, combines their inverses into
 * the reference rotation, and then takes a gravity baseline. Each frame, UpdateGyro writes gravity
 * changes to xChange and yChange, creeps the baseline toward the current gravity, and slerps the
 * rotation toward cameraBase × converted(reference × attitude).
 */
using UnityEngine;

public class JEGyroController : MonoBehaviour
{
    /// <summary>
    /// This is used as the Slerp factor, so each frame covers 20% of the remaining angle, which
    /// depends on frame rate.
    /// </summary>
    private const float lowPassFilterFactor = 0.2f;
    private bool gyroEnabled;

    public float xChange;
    float driftX;
    public float yChange;
    float driftY;
    float zChange;

    readonly Quaternion baseIdentity = Quaternion.Euler(90, 0, 0);
    readonly Quaternion landscapeRight = Quaternion.Euler(0, 0, 90);
    readonly Quaternion landscapeLeft = Quaternion.Euler(0, 0, -90);
    readonly Quaternion upsideDown = Quaternion.Euler(0, 0, 180);

    private Quaternion cameraBase = Quaternion.identity;
    private Quaternion calibration = Quaternion.identity;
    private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
    private Quaternion baseOrientationRotationFix = Quaternion.identity;
    private Quaternion referanceRotation = Quaternion.identity;
    Vector3 zeroGravity = Vector3.zero;

    public bool GyroActive
    {
        get
        {
            return this.gyroEnabled;
        }
    }

    protected void Update()
    {
        if (!gyroEnabled)
        {
            return;
        }

        UpdateGyro();
    }
    void DrawDebugLabels()
    {
        GUILayout.Label("Gyro Gravity: ");
        GUILayout.Label("Gyro Gravity: " );
        GUILayout.Label("Gyro Gravity: " + Input.gyro.gravity);
        GUILayout.Label("Acceleration: " + Input.acceleration);
        GUILayout.Label("Zero gravity: " + zeroGravity);
        GUILayout.Label("Change: " + xChange + " " + yChange + " " + zChange);
    }

    public void UpdateGyro()
    {
        // The gyro's y axis feeds zChange and its negated z axis feeds yChange.
        xChange = Input.gyro.gravity.x - zeroGravity.x;
        zChange =  Input.gyro.gravity.y - zeroGravity.y;
        yChange = -(Input.gyro.gravity.z - zeroGravity.z);

        // The baseline moves toward the current gravity at 1% of the difference per second, so a
        // difference of 0.5 held for one second shifts it by 0.005. This must run before the line
        // below overwrites yChange.
        zeroGravity.x += xChange * Time.deltaTime * 0.01f;
        zeroGravity.z -= yChange * Time.deltaTime * 0.01f;
        zeroGravity.y += zChange * Time.deltaTime * 0.01f;

        // yChange takes whichever of the two changes is larger in size; with zChange -0.3 and
        // yChange 0.1, yChange becomes -0.3.
        if(Mathf.Abs(zChange) > Mathf.Abs(yChange))
        {
            yChange = zChange;
        }
   
        this.transform.rotation = Quaternion.Slerp(transform.rotation,
            this.cameraBase *((ConvertRotation(this.referanceRotation * Input.gyro.attitude)) *GetRotFix()), lowPassFilterFactor);
    }


    public void AttachGyro()
    {
        gyroEnabled = true;
        ResetBaseOrientation();
        UpdateCalibration(true);
        UpdateCameraBaseRotation(true);
        RecalculateReferenceRotation();

        UpdateGyro();
        // The baseline is set after the first update so that the next frame's changes start from
        // zero.
        this.zeroGravity = Input.gyro.gravity;
    }

    public void DetachGyro()
    {
        gyroEnabled = false;
    }

    private void UpdateCalibration(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // The device's back direction is flattened onto the XY plane, and a zero result, with
            // nothing to rotate toward, falls back to identity.
            var fixedUp = Input.gyro.attitude * -Vector3.forward;
            fixedUp.z = 0;
            if (fixedUp == Vector3.zero)
            {
                this.calibration = Quaternion.identity;
            }
            else
            {
                this.calibration = Quaternion.FromToRotation(this.baseOrientationRotationFix * Vector3.up, fixedUp);
            }
        }
        else
        {
            this.calibration = Input.gyro.attitude;
        }
    }

    private void UpdateCameraBaseRotation(bool onlyHorizontal)
    {
        if (onlyHorizontal)
        {
            // Only the yaw of the current forward is kept; a straight up or down view flattens to
            // zero and gives identity.
            var fw = transform.forward;
            fw.y = 0;
            if (fw == Vector3.zero)
            {
                this.cameraBase = Quaternion.identity;
            }
            else
            {
                this.cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
            }
        }
        else
        {
            this.cameraBase = transform.rotation;
        }
    }

    private static Quaternion ConvertRotation(Quaternion q)
    {
        // Because q and -q are the same rotation, this equals negating x and y, which mirrors the
        // gyroscope's rotation into Unity's handedness.
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    private Quaternion GetRotFix()
    {
        return Quaternion.identity;
    }

    private void ResetBaseOrientation()
    {
        this.baseOrientationRotationFix = GetRotFix();
        this.baseOrientation = this.baseOrientationRotationFix * this.baseIdentity;
    }

    private void RecalculateReferenceRotation()
    {
        // This reads both calibration and baseOrientation, so it has to follow
        // ResetBaseOrientation and UpdateCalibration.
        this.referanceRotation = Quaternion.Inverse(this.baseOrientation) * Quaternion.Inverse(this.calibration);
    }
}
