/*
 * Moves and turns an animal toward a target point held in moveDirection and can tilt it to follow
 * the ground. Act calls Move, which turns toward the target by at most rotateSpeed*refreshTime
 * radians and steps toward it. Act then sets the animator's moveForward to 1. When rotateToGround
 * is set, FixedUpdate raycasts under the animal to align its up axis with the surface normal.
 * Other abilities scale speedMultiplyer in place.
 */
using UnityEngine;

public class MoveAbility : PassiveAbility
{
	[Header ("Move")]
	public float moveSpeed = 1f;
    /// <summary>
    /// Endurance halves and doubles this, and SprintAbility multiplies and divides it by a level
    /// factor, so each change is undone by its inverse.
    /// </summary>
    public float speedMultiplyer = 1f;
    /// <summary>
    /// Move uses this as a world-space target point, not as a direction.
    /// </summary>
    public Vector3 moveDirection;
    public float rotateSpeed = 90f;
    public float maxMoveBackSpeed = 0.3f;
    public float maxUpCoefficient = 0.6f;

    public bool rotateToGround;
    public LayerMask layerMask;
    public LayerMask moveMask;

    public bool rotateZ;
    public float zRotateAngle = 30f;
    public float zRotateOffset = 2f;
    public bool rotationSlowsAnimation;

    CapsuleCollider[] capsules;

    public override void AbilityStart()
    {
        base.AbilityStart();

        capsules = animal.GetComponents<CapsuleCollider>();
    }

    void FixedUpdate()
    {
        if (rotateToGround)
        {
            RaycastHit hit;
            // The ray starts 0.2 units up along the animal's own up axis and is cast 10 units
            // along -up.
            Ray ray = new Ray(animal.transform.position + animal.transform.up * 0.2f, -animal.transform.up);
            if (Physics.Raycast(ray, out hit, 10f, layerMask, QueryTriggerInteraction.Ignore))
            {
                // Lerping by deltaTime*8 moves up and forward only part of the way toward the
                // surface on each step, which smooths the tilt. forward.y is capped at
                // maxUpCoefficient to limit how steeply the animal points up.
                Vector3 normal = Vector3.Lerp(animal.transform.up, hit.normal, Time.deltaTime * 8f);
                Vector3 forward = Vector3.Lerp(animal.transform.forward, Vector3.Cross(animal.transform.right, hit.normal), Time.deltaTime * 8f);
                if (forward.y > maxUpCoefficient)
                    forward.y = maxUpCoefficient;
                animal.transform.LookAt(animal.transform.position + forward, normal);
                animal.transform.eulerAngles = animal.transform.eulerAngles.XY();
            }
            else
            {
                // If nothing is hit along -up, the same origin is cast straight down over 100
                // units.
                ray.direction = Vector3.down;
                if (Physics.Raycast(ray, out hit, 100f, layerMask, QueryTriggerInteraction.Ignore))
                {
                    Vector3 normal = Vector3.Lerp(animal.transform.up, hit.normal, Time.deltaTime * 8f);
                    Vector3 forward = Vector3.Lerp(animal.transform.forward, Vector3.Cross(animal.transform.right, hit.normal), Time.deltaTime * 8f);
                    if (forward.y > maxUpCoefficient)
                        forward.y = maxUpCoefficient;
                    animal.transform.LookAt(animal.transform.position + forward, normal);
                    animal.transform.eulerAngles = animal.transform.eulerAngles.XY();
                }
            }
        }
    }

    public override void Act()
    {
        base.Act();

        Move();
        UpdateAnimator();
    }

    protected virtual void UpdateAnimator()
    {
        animal.animator.SetFloat("moveForward", 1f);
    }

    protected virtual void Move()
    {
        float forwardAngle = 1f;
        if (animal.transform.forward.y > 0)
        {
            forwardAngle = 1f - Vector3.Angle(Vector3.up, animal.transform.up) / 90;
        }

        Vector3 dir = moveDirection - transform.position;

        // A maxMagnitudeDelta of 0 keeps newDir at the length of forward while it turns toward
        // dir.
        Vector3 newDir = Vector3.RotateTowards(transform.forward, dir, rotateSpeed * refreshTime, 0.0f);

        animal.transform.rotation = Quaternion.LookRotation(newDir);
        // With moveSpeed 1, multiplier 1 and refreshTime 0.1, this moves at most 0.2 units per Act
        // and never past the target.
        animal.transform.position = Vector3.MoveTowards(transform.position, moveDirection, refreshTime * 2f * moveSpeed * speedMultiplyer);
    }

    /// <summary>
    /// Rolls the model around z by up to zRotateAngle, scaled by forward and moveDirection.x. It
    /// then derives a local offset of roll*zRotateOffset/zRotateAngle; for example, a 15 degree
    /// roll with 30 and 2 gives 1.
    /// </summary>
    void RotateModel(float forward)
    {
        if (forward > 0 && rotateZ)
        {
            var modelTransform = animal.animator.transform;

            float angle = -zRotateAngle * forward * moveDirection.x;
            // Euler z is reported in 0..360, so when the current roll is past 180 the target gets
            // +360 and the Lerp takes the short way.
            if (modelTransform.eulerAngles.z > 180)
                angle += 360;
            modelTransform.eulerAngles = Vector3.Lerp(modelTransform.eulerAngles, modelTransform.eulerAngles.XY(angle), Time.deltaTime * 4f);

            //z position = rotation z
            Vector3 localPosition = modelTransform.localPosition;
            float zRotation = modelTransform.eulerAngles.z;
            // Maps z back to -180..180, so a roll to the other side gives a negative offset.
            if (zRotation > 180f)
                zRotation -= 360f;

            zRotation *= zRotateOffset / zRotateAngle;

            modelTransform.localPosition = localPosition.YZ(zRotation);
        }
    }

    /// <summary>
    /// Deactivation resets the model's local rotation and position, undoing any roll and offset.
    /// </summary>
    protected override void OnDeactivate()
    {
        base.OnDeactivate();

        Transform modelTransform = animal.animator.transform;
        modelTransform.localRotation = Quaternion.identity;
        modelTransform.localPosition = Vector3.zero;
    }
}
