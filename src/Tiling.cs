using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the stairs from the game's platform pool, one step up and one step on from the last, and moves
/// each stair that drops below the screen to the top.
/// </summary>
public class Tiling : MonoBehaviour
{
    private const int PLATFORM_COUNT = 12;

    /// <summary>
    /// The top stair; obstacles spawn there.
    /// </summary>
    public Vector3 lastPosition;

    private Vector3 step = new Vector3(0, 1, 1);
    private Queue<GameObject> platforms = new Queue<GameObject>();

    void Start()
    {
        lastPosition = transform.position - step;
        for (int i = 0; i < PLATFORM_COUNT; i++)
        {
            AddPlatform();
        }
    }

    void Update()
    {
        GameObject lowest = platforms.Peek();
        if (CameraView.mainCamera.WorldToScreenPoint(lowest.transform.position).y < 0f)
        {
            GameManager.Instance.platformPool.SetActiveInScope(platforms.Dequeue(), false);
            AddPlatform();
        }
    }

    void AddPlatform()
    {
        ObjectPool pool = GameManager.Instance.platformPool;
        GameObject platform = pool.Pool(pool.firstPrefab);
        lastPosition += step;
        platform.transform.position = lastPosition;
        // Putting it in scope sends "Enable", so PlatformView picks this stair's item.
        pool.SetActiveInScope(platform, true);
        platforms.Enqueue(platform);
    }
}
