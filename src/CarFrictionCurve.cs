/// <summary>Parameters of a tyre friction curve, read through a CarWheelFriction model.</summary>
[System.Serializable]
public class CarFrictionCurve
{
    /// <summary>Friction at the peak slip.</summary>
    public float grip;
    /// <summary>Slip at which the friction peaks at grip.</summary>
    public float gripRange;
    /// <summary>Friction at the max slip, where the fall from grip ends.</summary>
    public float drift;
    /// <summary>Change of friction per unit of slip past the max slip.</summary>
    public float driftSlope;
}
