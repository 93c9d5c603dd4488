using UnityEngine;

/// <summary>
/// One cell of the paid wheel: its sprite blinks when it wins, and value is the rubies it pays.
/// </summary>
public class FourtuneWheelPart : MonoBehaviour
{
    public SpriteRenderer sprite;
    public float value;
}
