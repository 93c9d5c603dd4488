/*
 * Exposes the first-awakened instance's platform and obstacle layer masks, plus WHEEL, globally.
 */
using UnityEngine;

public class Layers : MonoBehaviour
{
    public static Layers Instance;

    public LayerMask platform;
    public LayerMask obstacle;

    public int WHEEL;

    private void Awake()
    {
        if (Instance == null) Instance = this;
    }

}
