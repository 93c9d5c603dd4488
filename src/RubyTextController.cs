/*
 * Shows a pooled object from the first prefab at a given world position, through the
 * first-awakened instance.
 */
using UnityEngine;

public class RubyTextController : MonoBehaviour
{
    public static RubyTextController Instance;

    public ObjectPool pool;
    public Transform holder;

    private void Awake()
    {
        if (Instance == null) Instance = this;
    }

    public void Active(Vector3 position)
    {
        GameObject go = pool.Pool(pool.firstPrefab);
        go.transform.position = position;
        go.SetActive(true);
    }
}
