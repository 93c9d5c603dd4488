using System.Collections;
using UnityEngine;

/// <summary>
/// The player. Each tap during play hops one stair up and one lane toward the tapped half of the screen;
/// each landing scores one. Its trigger takes the items on the stairs and meets the hazards.
/// </summary>
public class PlayerView : MonoBehaviour
{
    public static PlayerView Instance;

    private const string TUTORIAL_KEY = "TUTORIAL_SEEN";
    private const float JUMP_DURATION = 0.15f;
    private const float JUMP_HEIGHT = 0.5f;
    private const float POWER_DURATION = 5f;
    private const int LAST_LANE = 2;

    public bool isCharacter;
    public bool isInPowerMode;
    public bool isInShieldMode;

    private bool isJumping;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Update()
    {
        if (GlobalData.isInGamePlay && !GlobalData.isInPause && !isJumping && Input.GetMouseButtonDown(0))
        {
            // Instant rounds (revive, bonus, replay) start spawning obstacles on the first hop.
            GlobalData.isToStart = true;

            if (GlobalData.isInTutorial)
            {
                UIGamePlay.Instance.tutorialLeft.SetActive(false);
                UIGamePlay.Instance.tutorialRight.SetActive(false);
                PlayerPrefs.SetInt(TUTORIAL_KEY, 1);
                GlobalData.isInTutorial = false;
            }

            Vector3 from = transform.localPosition;
            int lane = Input.mousePosition.x < Screen.width / 2f ? -1 : 1;
            Vector3 to = new Vector3(Mathf.Clamp(from.x + lane, -LAST_LANE, LAST_LANE), from.y + 1, from.z + 1);
            StartCoroutine(Hop(from, to));
        }
    }

    IEnumerator Hop(Vector3 from, Vector3 to)
    {
        isJumping = true;
        yield return StartCoroutine(Actions.JumpTo(transform, from, to, JUMP_DURATION, JUMP_HEIGHT));
        isJumping = false;

        // A hop that lands after the round ended does not count.
        if (GlobalData.isInGamePlay)
        {
            ScoreManager.score++;
            UIGamePlayScore.UpdateCurrentScore(ScoreManager.score);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!GlobalData.isInGamePlay)
        {
            return;
        }

        GameObject item = other.gameObject;
        PlatformView platform = item.transform.parent != null ? item.transform.parent.GetComponent<PlatformView>() : null;

        if (platform != null && item == platform.rubyObject)
        {
            item.SetActive(false);
            Store.Give("vc", 1);
            RubyTextController.Instance.Active(item.transform.position);
            if (GlobalData.isInBonusRound)
            {
                ScoreManager.bonusRuby++;
            }
        }
        else if (platform != null && item == platform.shieldObject)
        {
            item.SetActive(false);
            isInShieldMode = true;
        }
        else if (platform != null && item == platform.powerObject)
        {
            item.SetActive(false);
            StartCoroutine(PowerMode());
        }
        else if ((Layers.Instance.obstacle.value & 1 << item.layer) != 0 ||
            (platform != null && (item == platform.bladeObject || item == platform.spikeObject)))
        {
            Hit(other);
        }
    }

    /// <summary>
    /// Power mode breaks an obstacle and passes other hazards; a shield is spent instead of the player.
    /// </summary>
    void Hit(Collider hazard)
    {
        if (isInPowerMode)
        {
            Obstacle obstacle = hazard.GetComponentInParent<Obstacle>();
            if (obstacle != null)
            {
                ParticleManager.Instance.Play(hazard.transform.position, obstacle.destroyParticleColor);
                ObstacleController.Instance.pool.SetActiveInScope(obstacle.gameObject, false);
            }
        }
        else if (isInShieldMode)
        {
            isInShieldMode = false;
        }
        else
        {
            DestroyPlayer();
        }
    }

    IEnumerator PowerMode()
    {
        isInPowerMode = true;
        yield return new WaitForSeconds(POWER_DURATION);
        isInPowerMode = false;
    }

    public void DestroyPlayer()
    {
        ParticleManager.Instance.Play(transform.position);
        GameManager.Instance.DoGameOver();
    }
}
