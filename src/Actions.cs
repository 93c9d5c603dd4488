using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coroutine animations. Each lerps over Time.deltaTime/duration like UI.MoveTo, so t may pass 1 and the
/// clamped Lerp lands on the target.
/// </summary>
public class Actions
{
    public static IEnumerator MoveTo(GameObject gameObject, Vector3 localPosition, float duration)
    {
        return UI.MoveTo(gameObject.transform, localPosition, duration);
    }

    public static IEnumerator FadeTo(Image image, float alpha, float duration)
    {
        Color startColor = image.color;
        Color targetColor = startColor;
        targetColor.a = alpha;
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            image.color = Color.Lerp(startColor, targetColor, t);
            yield return null;
        }
    }

    public static IEnumerator ZoomTo(GameObject gameObject, Vector3 scale, float duration)
    {
        Vector3 startScale = gameObject.transform.localScale;
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            gameObject.transform.localScale = Vector3.Lerp(startScale, scale, t);
            yield return null;
        }
    }

    /// <summary>
    /// Moves localPosition from one point to another along an arc that peaks at height halfway, as
    /// Obstacle.Jump does.
    /// </summary>
    public static IEnumerator JumpTo(Transform trans, Vector3 from, Vector3 to, float duration, float height)
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            trans.localPosition = Vector3.Lerp(from, to, t) + Vector3.up * Mathf.Sin(Mathf.PI * Mathf.Clamp01(t)) * height;
            yield return null;
        }
    }
}
