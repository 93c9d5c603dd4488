/*
 * Keeps a two-point line stretched between two transforms every frame, but only while the line is
 * enabled and the obstacle pool reports this object active in its scope.
 */
using UnityEngine;

public class LineDraw : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public Transform transform1;
    public Transform transform2;

    public void Enable()
    {
        lineRenderer.enabled = true;
    }

    public void Disable()
    {
        lineRenderer.enabled = false;
    }

    void Update()
    {
        if (ObstacleController.Instance.pool.ActiveSelfInScope(gameObject) && lineRenderer.enabled)
        {
            lineRenderer.SetPosition(0, transform1.position);
            lineRenderer.SetPosition(1, transform2.position);
        }
    }
}
