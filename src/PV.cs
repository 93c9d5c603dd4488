using UnityEngine;

/// <summary>
/// Shared values, so hot paths don't allocate them again.
/// </summary>
public class PV
{
    public static readonly Vector3 UP = Vector3.up;
    public static readonly Vector3 V_0_0_0 = Vector3.zero;
    public static readonly Vector3 V_1_1_1 = Vector3.one;
    public static readonly Vector3 V_1P3_1P3_1P3 = new Vector3(1.3f, 1.3f, 1.3f);

    public static readonly WaitForSeconds W_P2 = new WaitForSeconds(0.2f);
    public static readonly WaitForSeconds W_1P5 = new WaitForSeconds(1.5f);
}
