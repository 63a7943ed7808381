using UnityEngine;

/// <summary>Car controller: its wheels, tyres, anti-roll bars and the driver's controls.</summary>
public class CarControl : MonoBehaviour
{
    public CarWheel WheelFL;
    public CarWheel WheelFR;
    public CarWheel WheelRL;
    public CarWheel WheelRR;

    /// <summary>Forwards tyre curve, fitting a 10 x 10 graph.</summary>
    public CarFrictionCurve ForwardWheelFriction = new CarFrictionCurve { grip = 8.0f, gripRange = 2.0f, drift = 6.0f, driftSlope = -0.2f };
    /// <summary>Sideways tyre curve, fitting a 10 x 25 graph.</summary>
    public CarFrictionCurve SidewaysWheelFriction = new CarFrictionCurve { grip = 20.0f, gripRange = 2.0f, drift = 15.0f, driftSlope = -0.5f };

    public CarAntiRollBar AntiRollFront;
    public CarAntiRollBar AntiRollRear;
    public Transform CenterOfMass;

    public float motorMax = 8.0f;
    public float brakeMax = 1.0f;

    /// <summary>Driver's controls: motor, brake and handbrake 0..1, and the gear.</summary>
    public float motor;
    public float brake;
    public float handbrake;
    public int gear = 1;

    private float m_MaxRollAngle = 0;

    /// <summary>Hands the car's friction curves to its wheels.</summary>
    public virtual void Awake()
    {
        foreach (CarWheel Wheel in new CarWheel[] { WheelFL, WheelFR, WheelRL, WheelRR })
        {
            Wheel.ForwardWheelFriction = ForwardWheelFriction;
            Wheel.SidewaysWheelFriction = SidewaysWheelFriction;
        }
    }

    /// <summary>Keeps the largest roll angle the car has had.</summary>
    public virtual void FixedUpdate()
    {
        float Roll = transform.localEulerAngles.z;
        if (Roll > 180.0f) Roll -= 360.0f;
        m_MaxRollAngle = Mathf.Max(m_MaxRollAngle, Mathf.Abs(Roll));
    }

    public virtual float getMotor() { return motor; }
    public virtual float getBrake() { return brake; }
    public virtual float getHandBrake() { return handbrake; }
    public virtual int getGear() { return gear; }
    public virtual float getSteerL() { return WheelFL.getWheelCollider().steerAngle; }
    public virtual float getSteerR() { return WheelFR.getWheelCollider().steerAngle; }
    /// <summary>Largest roll, in degrees and absolute, that the car has had.</summary>
    public virtual float getMaxRollAngle() { return m_MaxRollAngle; }
}
