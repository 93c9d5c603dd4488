using UnityEngine;

/// <summary>
/// On the free wheel's hook: hands the hook's trigger contacts with the wheel's parts on to Fortune.
/// </summary>
public class FortuneHook : MonoBehaviour
{
    void OnTriggerEnter(Collider colliderInfo)
    {
        Fortune.Instance.OnColliderEnter(colliderInfo);
    }

    void OnTriggerStay(Collider colliderInfo)
    {
        Fortune.Instance.OnColliderStay(colliderInfo);
    }
}
