using UnityEngine;

public class Colors
{
    /// <summary>
    /// The color with its alpha set from a 0-255 value.
    /// </summary>
    public static Color Alpha(Color color, int alpha)
    {
        color.a = alpha / 255f;
        return color;
    }
}
