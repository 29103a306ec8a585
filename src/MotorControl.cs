using UnityEngine;

/// <summary>
/// Drives the bike from its MotorInput: speeds up toward the normal or nitro target speed, brakes
/// with brakeTorque (also when crashed) and steers up to maxSteerAngle degrees a second; it holds
/// still while the race is paused. Speeds are in km/h. The engine's physics here only holds the
/// velocity, so the bike moves itself by it.
/// </summary>
public class MotorControl : MonoBehaviour
{
    public float normalTargetSpeed = 100f;
    public float nitroTargetSpeed = 200f;
    public float brakeTorque = 700f;
    public float maxSteerAngle = 42f;
    public float acceleration = 30f;

    private MotorInput input;

    public float speed
    {
        get { return rigidbody.velocity.magnitude * 3.6f; }
    }

    void FixedUpdate()
    {
        if (input == null)
        {
            input = GetComponent<MotorInput>();
        }
        if (GameStaticData.pauseController != null && GameStaticData.pauseController.activatePause)
        {
            return;
        }
        float current = Vector3.Dot(rigidbody.velocity, transform.forward) * 3.6f;
        float target = (input.Nitro || input.forceNitro || input.isStartSprint || input.isResetSprint ? nitroTargetSpeed : normalTargetSpeed) * input.Vertical;
        float next;
        if (input.Brake || input.isCrash)
        {
            next = System.Math.Max(0f, current - brakeTorque / 10f * Time.deltaTime);
        }
        else if (current < target)
        {
            next = System.Math.Min(target, current + acceleration * Time.deltaTime);
        }
        else
        {
            next = System.Math.Max(target, current - acceleration * Time.deltaTime);
        }
        transform.Rotate(new Vector3(0f, input.Horizontal * maxSteerAngle * Time.deltaTime, 0f));
        rigidbody.velocity = transform.forward * (next / 3.6f);
        transform.position += rigidbody.velocity * Time.deltaTime;
    }
}
