using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the instances of its prefabs under itself. An instance is "in scope" while it is used in play;
/// one out of scope is parked at the pool's own position, out of view, so nothing collides with it.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject[] prefabs;

    Dictionary<GameObject, List<GameObject>> instances = new Dictionary<GameObject, List<GameObject>>();
    HashSet<GameObject> inScope = new HashSet<GameObject>();

    public GameObject firstPrefab
    {
        get { return prefabs[0]; }
    }

    /// <summary>
    /// An instance of the prefab that is not in scope. Objects that are only pooled and activated, never
    /// put in scope, are therefore reused each time.
    /// </summary>
    public GameObject Pool(GameObject prefab)
    {
        List<GameObject> list;
        if (!instances.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            instances.Add(prefab, list);
        }

        foreach (GameObject instance in list)
        {
            if (!inScope.Contains(instance))
            {
                return instance;
            }
        }

        GameObject newInstance = Instantiate(prefab);
        newInstance.transform.SetParent(transform);
        newInstance.transform.position = transform.position;
        newInstance.SetActive(true);
        list.Add(newInstance);
        return newInstance;
    }

    /// <summary>
    /// Puts the object in scope and sends it "Enable", or takes it out, parks it and sends it "Disable".
    /// </summary>
    public void SetActiveInScope(GameObject go, bool isActive)
    {
        if (isActive)
        {
            inScope.Add(go);
            go.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            inScope.Remove(go);
            go.transform.position = transform.position;
            go.SendMessage("Disable", SendMessageOptions.DontRequireReceiver);
        }
    }

    public bool ActiveSelfInScope(GameObject go)
    {
        return go.activeSelf && inScope.Contains(go);
    }
}
