/*
 * Runs a repeating laser cycle. The beam fades in with its sound, and while it is dangerous Update
 * kills a player who is close to it along z. It then turns harmless, flickers, fades out and
 * starts over. Game over stops the check and the sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser : MonoBehaviour
{
    public BoxCollider boxCollider;
    public MeshRenderer mr;
    public AudioSource sound;
    bool isToCheck = false;
    IEnumerator Enabling()
    {
        var targetColor = mr.material.color;
        targetColor.a = 0;
        mr.material.color = targetColor;

        while (true)
        {
            boxCollider.enabled = true;
            isToCheck = true;

            SoundManager.Instance.PlaySound(sound);

            yield return StartCoroutine(Fade(1f));

            boxCollider.enabled = false;

            // isToCheck is still true during this wait, so the z check keeps killing after the
            // collider turns off.
            yield return Wait.one;
            sound.Stop();
            isToCheck = false;

            yield return StartCoroutine(Fade(0.5f));
            yield return StartCoroutine(Fade(1f));
            yield return StartCoroutine(Fade(0.5f));
            yield return StartCoroutine(Fade(0.9f));
            yield return StartCoroutine(Fade(0f));
            yield return Wait.one;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(Enabling());
    }

    private void Update()
    {
        if (!PlayerView.Instance.isInPowerMode && !GlobalData.isGameOver)
        {
            if (isToCheck)
            {
                var playerPos = PlayerView.Instance.gameObject.transform.position;
                // Only z is compared. With the laser at z 10, a player at z 10.5 is 0.5 away,
                // which is under 0.8, so the player dies whatever its x and y.
                if (Mathf.Abs(playerPos.z - transform.position.z) < 0.8f)
                {
                    PlayerView.Instance.DestroyPlayer();
                }
            }
        }

        if (GlobalData.isGameOver)
        {
            if (sound.isPlaying)
                sound.Stop();
        }
    }

    IEnumerator Fade(float alpha)
    {
        Color currentColor = mr.material.color;
        Color targetColor = currentColor;
        targetColor.a = alpha;

        // Each fade takes 0.06 seconds. t may pass 1 on the last frame, but Color.Lerp clamps it,
        // so the target alpha is reached exactly.
        float fadeTime = 60f / 1000f;
        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / fadeTime;
            mr.material.color = Color.Lerp(currentColor, targetColor, t);
            yield return null;
        }
    }
}
