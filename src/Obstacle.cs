/*
 * Moves a pooled obstacle down and along -z in hops until it leaves the bottom of the screen, then
 * returns it to the pool. Enable places it at a spawn point from ObstacleController. ZIG_ZAG
 * leapfrogs two child pieces in a coroutine, while ZIG_ZAG_2 and RANDOM_ROTATION hop the whole
 * object on each UpdateFrame call. Disable removes it from the controller's list and count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public ObstacleType type;

    public float jumpDuration = 1.0f;
    public float jumpHeight = 1.0f;

    public Color destroyParticleColor;

    public GameObject ob1, ob2;
    public Vector3 initObPos1, initObPos2;
    public int step;
    public GameObject mesh;
    Vector3 targetPosition, startPosition, dir;
    float jumpTime;
    Quaternion currentRotation, targetRotation;

    private void Start()
    {
        // With step 2, each hop moves 2 down and 2 along -z.
        dir = new Vector3(0, -step, -step);
    }

    public void Enable()
    {
        // Enable does not move non-ZIG_ZAG obstacles. The next Jump frame places them, since start
        // and target are both this point.
        startPosition = ObstacleController.Instance.GetSpawnPosition(type != ObstacleType.ZIG_ZAG);
        targetPosition = startPosition;

        if (type == ObstacleType.ZIG_ZAG)
        {
            transform.position = startPosition;
            ob1.transform.localPosition = initObPos1;
            ob2.transform.localPosition = initObPos2;

            StartCoroutine(MoveZigZag());
        }
    }

    public void Disable()
    {
        if (ObstacleController.Instance != null)
        {
            ObstacleController.Instance.obstacleList.Remove(this);
            ObstacleController.Instance.UpdateObstacleCount();
            // The count is lowered only while it is above zero, so a repeated Disable cannot make
            // it negative.
            if (ObstacleController.Instance.currentActiveObstacles > 0)
            {
                ObstacleController.Instance.currentActiveObstacles--;
            }
            StopAllCoroutines();
        }
    }

    public void UpdateFrame()
    {
        if (ObstacleController.Instance.pool.ActiveSelfInScope(gameObject))
        {
            if (type == ObstacleType.ZIG_ZAG_2 || type == ObstacleType.RANDOM_ROTATION)
            {
                Jump();
            }
            if (IsOutOfScreen())
            {
                ObstacleController.Instance.pool.SetActiveInScope(gameObject, false);
            }
        }
    }

    bool IsOutOfScreen()
    {
        Vector3 worldPosition = mesh.transform.position;
        Vector3 screenPosition = CameraView.mainCamera.WorldToScreenPoint(worldPosition);

        // A screen y below 0 means the mesh has passed the bottom edge of the view.
        return screenPosition.y < 0f;
    }

    public void Jump()
    {
        if (jumpTime < 1f)
        {
            jumpTime += Time.deltaTime / jumpDuration;
            Vector3 jumpDirection = Vector3.up * Mathf.Sin(Mathf.PI * jumpTime);
            // The arc peaks at jumpHeight when t is 0.5. Past t 1 on the last frame, Sin turns
            // negative, and clamping keeps the arc from dipping below the straight path.
            jumpDirection.y = jumpDirection.y < 0 ? 0 : jumpDirection.y;
            transform.position = Vector3.Lerp(startPosition, targetPosition, jumpTime) + jumpDirection * jumpHeight;
            mesh.transform.localRotation = Quaternion.Slerp(currentRotation, targetRotation, jumpTime);
        }
        else
        {
            jumpTime = 0f;
            startPosition = transform.position;
            targetPosition += dir;

            currentRotation = mesh.transform.localRotation;
            if (type == ObstacleType.ZIG_ZAG_2)
                targetRotation = mesh.transform.localRotation * Quaternion.Euler(new Vector3(180f, 0, 0));
            else
            {
                // Random.Range with ints excludes the max, so each axis turns by -180 to 119
                // degrees. x moves to a new value between -2 and 2.
                targetPosition.x = Random.Range(-2f, 2f);
                targetRotation = mesh.transform.localRotation * Quaternion.Euler(new Vector3(Random.Range(-180, 120), Random.Range(-180, 120), Random.Range(-180, 120)));
            }
        }
    }

    IEnumerator MoveZigZag()
    {
        while (true)
        {
            if (ObstacleController.Instance.pool.ActiveSelfInScope(gameObject))
            {
                Vector3 from1 = ob1.transform.localPosition;
                Vector3 to1 = ob2.transform.localPosition;
                // Each piece keeps its own x and lands one dir past the other piece, so the two
                // leapfrog. Yielding on StartCoroutine waits for each hop to end.
                to1.x = from1.x;
                to1 += dir;
                yield return StartCoroutine(Actions.JumpTo(ob1.transform, from1, to1, jumpDuration, jumpHeight));

                Vector3 from2 = ob2.transform.localPosition;
                Vector3 to2 = ob1.transform.localPosition;
                to2.x = from2.x;
                to2 += dir;
                yield return StartCoroutine(Actions.JumpTo(ob2.transform, from2, to2, jumpDuration, jumpHeight));
            }
            yield return null;
        }
    }
}
