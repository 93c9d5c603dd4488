using UnityEngine;

/// <summary>
/// The stair looks; index picks the one in use.
/// </summary>
public class EnvironmentController : MonoBehaviour
{
    public static EnvironmentController Instance;

    public EnvironmentInfo[] environments;
    public int index;

    [System.Serializable]
    public class EnvironmentInfo
    {
        public Mesh stairMesh;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
