/*
 * Turns a turret and raises its gun toward a target, or toward a point ahead of the vehicle when
 * there is no target. Each physics step the target is taken into the turret's and the gun's local
 * spaces. The angle still to cover is found in each part's plane, and turretAngle and gunAngle
 * move toward it no faster than the rotation speeds. The gun's elevation limits come from curves
 * read at the current turret angle.
 */
using UnityEngine;

public class EnemyTurret : MonoBehaviour
{
    public Transform turretTForm;
    public Transform gunTForm;

    public float turretRotationSpeed;
    public float gunRotationSpeed;

    public float minHorizontalAngle;
    public float maxHorizontalAngle;

    Vector3 gunLocalPosition;

    public AnimationCurve maxVerticalAngles;
    public AnimationCurve minVerticalAngles;

    public float turretAngle;
    public float gunAngle;
    float gunShift;
	public Transform target;
    // Use this for initialization
    void Start( )
    {
        gunLocalPosition = gunTForm.localPosition;
        gunShift = 0;
    }

    void FixedUpdate()
    {
        Vector3 targetPos = Vector3.zero;
        Vector3 turretCurPos = Vector3.zero;
        Vector3 gunCurPos = Vector3.zero;
        
        if (target != null)
        {
            targetPos = target.position;
        }
        else
        {
            // With no target, the aim point is 100 units ahead of the gun along this object's
            // forward.
            targetPos = gunTForm.position + transform.forward * 100.0f;
        }
        gunCurPos = gunTForm.InverseTransformPoint(targetPos);
        turretCurPos = turretTForm.transform.InverseTransformPoint(targetPos);
        // Removes the gun's horizontal offset from the turret pivot, so the turret lines up the
        // gun rather than its pivot with the target.
        turretCurPos -= new Vector3(gunLocalPosition.x, 0, gunLocalPosition.z);

        // In this rig, local -Y is the aiming direction, since the turret is set to 270 on X; both
        // angles are therefore measured from (0,-1,0).
        Vector3 turretUp = new Vector3(0, -1, 0);
        Vector3 turretRight = new Vector3(1, 0, 0);
        Vector3 turretTargetPointProjected = new Vector3(turretCurPos.x, turretCurPos.y, 0);
        float dotTurret = Vector3.Dot(turretRight, turretTargetPointProjected);
        float turretTargetAngle = Vector3.Angle(turretUp, turretTargetPointProjected);
        // The step is capped by the speed; for example, 90 degrees per second at 0.02 seconds
        // gives at most 1.8 degrees, and the sign comes from the target's side along local X.
        turretAngle += Mathf.Min(turretRotationSpeed * Time.fixedDeltaTime, turretTargetAngle) * Mathf.Sign(dotTurret);
        if (turretAngle < 0) turretAngle += 360;
        if (turretAngle > 360) turretAngle -= 360;
        turretTForm.localRotation = Quaternion.Euler(270, turretAngle, 0);

        Vector3 gunUp = new Vector3(0, -1, 0);
        Vector3 gunForward = new Vector3(0, 0, 1);
        Vector3 gunTargetPointProjected = new Vector3(0, gunCurPos.y, gunCurPos.z);
        float dotGun = Vector3.Dot(gunForward, gunTargetPointProjected);
        float gunTargetAngle = Vector3.Angle(gunTargetPointProjected, gunUp);
        gunAngle += Mathf.Min(gunRotationSpeed * Time.fixedDeltaTime, gunTargetAngle) * Mathf.Sign(dotGun);
        // The curves are read at turretAngle in degrees (0 to 360), so the allowed elevation can
        // change with the heading.
        gunAngle = Mathf.Clamp(gunAngle, minVerticalAngles.Evaluate(turretAngle), maxVerticalAngles.Evaluate(turretAngle));
        gunTForm.localRotation = Quaternion.Euler(-gunAngle, 0, 0);

        Debug.DrawLine(gunTForm.position, gunTForm.position - gunTForm.up * 100.0f, Color.magenta);
    }
}
