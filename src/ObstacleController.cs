/*
 * Spawns pooled obstacles on a random timer and runs the per-frame update of every spawned
 * obstacle from one loop. Nothing happens before the game starts or during bonus rounds, and power
 * mode pauses both the timer and spawning. When the timer completes it sets triggerSpawn. The next
 * frame consumes that flag and spawns only while under the active-obstacle cap.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleController : MonoBehaviour
{
    public static ObstacleController Instance;

    public ObjectPool pool;

    public List<Obstacle> obstacleList = new List<Obstacle>();
    public Tiling platformTiling;

    public Transform spawnTransform;
    public float minTimeToSpawn;
    public float maxTimeToSpawn;
    /// <summary>
    /// Starting at 1 makes the first spawn come about one second after the start; later intervals
    /// come from the min–max range.
    /// </summary>
    public float currentTimeToSpawn = 1;

    public int maxActiveObstacles;
    public int currentActiveObstacles;

    public bool triggerSpawn;
    float dt;

    public int obstacleCount;

    private void Awake()
    {
        if (Instance == null) Instance = this;
    }

    void Update()
    {
        if (!GlobalData.isToStart || GlobalData.isInBonusRound) return;

        if (!PlayerView.Instance.isInPowerMode && triggerSpawn)
        {
            triggerSpawn = false;
            if (currentActiveObstacles < maxActiveObstacles)
            {
                Spawn();
            }
        }

        if (!PlayerView.Instance.isInPowerMode)
        {
            if (dt < 1)
            {
                // Dividing by the interval makes dt a 0-to-1 progress fraction. With a 2-second
                // interval at 60 fps, each frame adds about 0.0083, so dt reaches 1 after 2
                // seconds.
                dt+= Time.deltaTime / currentTimeToSpawn;
            }
            else
            {
                dt = 0;
                currentTimeToSpawn = Random.Range(minTimeToSpawn, maxTimeToSpawn);
                triggerSpawn = true;
            }
        }

        // The loop uses the cached count, so UpdateObstacleCount must run whenever obstacleList
        // changes.
        for (int i = 0; i < obstacleCount; i++)
        {
            obstacleList[i].UpdateFrame();
        }

        if (ScoreManager.score < 10)
        {
            maxActiveObstacles = 3;
        }
        else if(ScoreManager.score < 20)
        {
            
        }
    }

    void Spawn()
    {
        currentActiveObstacles++;
        var obstacleObject = pool.Pool(pool.prefabs[GetObstacle()]);
        obstacleObject.transform.position = spawnTransform.position;
        pool.SetActiveInScope(obstacleObject, true);

        Obstacle obstacle = obstacleObject.GetComponent<Obstacle>();
        obstacleList.Add(obstacle);

        UpdateObstacleCount();
    }

    public Vector3 GetSpawnPosition(bool isToSpawnFromPlayerX)
    {
        // When the player's x is allowed, half the time the spawn x matches the player; otherwise
        // x is random within ±2.3.
        var rand = Random.Range(0, 2) == 0;
        var pos = platformTiling.lastPosition;
        if (rand && isToSpawnFromPlayerX) pos.x = PlayerView.Instance.transform.position.x;
        else pos.x = Random.Range(-2.3f, 2.3f);
        return pos;
    }

    public void UpdateObstacleCount()
    {
        obstacleCount = obstacleList.Count;
    }

    int GetObstacle()
    {
        // A roughly 1 in 15 chance picks from prefab index 18 upward. Otherwise it picks from 0
        // to 17.
        if (Random.Range(0, 15) == 0)
        {
            return Random.Range(18, pool.prefabs.Length);
        }
        else
        {
            return Random.Range(0, 18);
        }
    }
}
