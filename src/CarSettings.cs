using UnityEngine;

/// <summary>Driving aids and setup of the car.</summary>
public class CarSettings : MonoBehaviour
{
    /// <summary>Stabilizer mode: 0 = Auto, 1 = Sport, 2 = Comfort, 3 = Off.</summary>
    public int stabilizerMode = 0;
    public bool abs = true;
    public bool tc = true;
    public bool esp = true;
    /// <summary>Driven axle: 0 = Front, 1 = Rear, 2 = both.</summary>
    public int tractionAxle = 1;

    private static readonly string[] StabilizerModes = { "Auto", "Sport", "Comfort", "Off" };
    /// <summary>The mode that Auto uses.</summary>
    private const int AutoStabilizerMode = 1;
    private static readonly string[] TractionAxles = { "Front", "Rear", "Front+Rear" };

    /// <summary>Name of the stabilizer mode in effect.</summary>
    public virtual string getStabilizerModeStr()
    {
        return StabilizerModes[stabilizerMode != 0 ? stabilizerMode : AutoStabilizerMode];
    }

    public virtual string getTractionAxleStr()
    {
        return TractionAxles[tractionAxle];
    }
}
