using UnityEngine;

/// <summary>Tyre of a wheel: sits beside the wheel's WheelCollider and reads its slips through the
/// car's friction curves.</summary>
public class CarWheel : MonoBehaviour
{
    /// <summary>Forwards friction curve, handed on by CarControl.</summary>
    public CarFrictionCurve ForwardWheelFriction;
    /// <summary>Sideways friction curve, handed on by CarControl.</summary>
    public CarFrictionCurve SidewaysWheelFriction;

    public virtual WheelCollider getWheelCollider()
    {
        return GetComponent<WheelCollider>();
    }

    /// <summary>Forwards peak slip, stretched by the collider's forward extremumSlip.</summary>
    public virtual float getForwardPeakSlip()
    {
        return CarWheelFriction.MCforward.getPeakSlip(ForwardWheelFriction) * getWheelCollider().forwardFriction.extremumSlip;
    }

    /// <summary>Forwards max slip, stretched by the collider's forward extremumSlip.</summary>
    public virtual float getForwardMaxSlip()
    {
        return CarWheelFriction.MCforward.getMaxSlip(ForwardWheelFriction) * getWheelCollider().forwardFriction.extremumSlip;
    }

    public virtual float getSidewaysPeakSlip()
    {
        return CarWheelFriction.MCsideways.getPeakSlip(SidewaysWheelFriction);
    }

    public virtual float getSidewaysMaxSlip()
    {
        return CarWheelFriction.MCsideways.getMaxSlip(SidewaysWheelFriction);
    }

    /// <summary>Forwards slip as a ratio of the peak slip; 0 in the air.</summary>
    public virtual float getForwardSlipRatio()
    {
        WheelHit hit;
        if (!getWheelCollider().GetGroundHit(out hit)) return 0;
        return Mathf.Abs(hit.forwardSlip) / getForwardPeakSlip();
    }

    /// <summary>Sideways slip as a ratio of the peak slip; 0 in the air.</summary>
    public virtual float getSidewaysSlipRatio()
    {
        WheelHit hit;
        if (!getWheelCollider().GetGroundHit(out hit)) return 0;
        return Mathf.Abs(hit.sidewaysSlip) / getSidewaysPeakSlip();
    }

    /// <summary>How far the sideways slip has gone from the peak slip (0) to the max slip (1).</summary>
    public virtual float getDriftFactor()
    {
        WheelHit hit;
        getWheelCollider().GetGroundHit(out hit);
        float peak = getSidewaysPeakSlip();
        return Mathf.Clamp01((Mathf.Abs(hit.sidewaysSlip) - peak) / (getSidewaysMaxSlip() - peak));
    }
}
