/*
 * Runs a physics-driven prize wheel that costs 100 of the "vc" balance per spin. RotateWheel takes
 * the fee and applies a random impulse torque to rb. Update then waits until at least one second
 * has passed and the wheel has nearly stopped before raising isToCheckWheel. The next
 * OnTriggerStay2D call consumes that flag once, flashes the touched segment's sprite and then pays
 * out that segment's value and shows the result panel. A short balance instead plays a sound,
 * fires an animator trigger and slides the spin button and warning message in and out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FortuneWheel : MonoBehaviour
{
    public static FortuneWheel Instance;

    public GameObject holder;
    public GameObject spinButton;
    public GameObject insufficientMessage;

    public ParticleSystem ps;

    public Rigidbody2D rb;

    public Image UIResultPanel;
    public Text UIResultValue;
    public Text UIBalance;

    public GameObject UIResult;

    public Animator notEnoughCurrencyEffect;

    public Color selectedColor;
    public Sprite selectedSprite;

    private float timeToCheckWheel = 0;

    private int currentBalance;
    private int updatedBalance;

    private bool isToCheckWheel = false;
    private bool isStartedRotating = false;

    private GameObject lastCollidedPart = null;

    private Vector3 holderPos;
    private Vector3 messagePos;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        holderPos = holder.transform.localPosition;
        // Saved so _ShowInsufficientMessage can slide the message back to where it started.
        messagePos = insufficientMessage.transform.localPosition;
    }

    public void RotateAgain()
    {
        // CloseResultPanel runs its callback right away, so the panel hides and the new spin
        // starts in the same call.
        if (Store.GetBalance("vc") >= 100)
        {
            CloseResultPanel((isClosed) =>
            {
                RotateWheel();
            });
        }
        else
        {
            NotEnoughCurrency();
        }
    }

    public void RotateWheel()
    {
        // isStartedRotating blocks taps during a spin; with enough balance such a tap falls
        // through both branches and does nothing.
        if (!isStartedRotating && Store.GetBalance("vc") >= 100)
        {
            AnalyticsService.Report("Fortune_Wheel_Played");

            Store.Take("vc", 100);

            SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotation);

            timeToCheckWheel = 0;
            isStartedRotating = true;
            isToCheckWheel = false;

            // Random.Range with ints excludes the upper bound, so the impulse magnitude is 45 to
            // 54, and the minus sign sets the spin direction.
            rb.AddTorque(-Random.Range(45, 55), ForceMode2D.Impulse);
        }
        else if (Store.GetBalance("vc") < 100)
        {
            NotEnoughCurrency();
        }
    }

    private void NotEnoughCurrency()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughRuby);
        notEnoughCurrencyEffect.SetTrigger("isTrigger");
        StartCoroutine(_ShowInsufficientMessage());
    }

    private IEnumerator _ShowInsufficientMessage()
    {
        // Nudges the button to x -25, then sends it to x 600 while the message slides in to x 25
        // and settles at 0, holds, then returns to messagePos before the button comes back to x 0.
        StartCoroutine(Actions.MoveTo(spinButton, new Vector2(-25, spinButton.transform.localPosition.y), 0.2f));
        yield return PV.W_P2;
        StartCoroutine(Actions.MoveTo(spinButton, new Vector2(600, spinButton.transform.localPosition.y), 0.2f));

        StartCoroutine(Actions.MoveTo(insufficientMessage, new Vector2(25, insufficientMessage.transform.localPosition.y), 0.2f));
        yield return PV.W_P2;
        StartCoroutine(Actions.MoveTo(insufficientMessage, new Vector2(0, insufficientMessage.transform.localPosition.y), 0.2f));
        yield return PV.W_1P5;
        StartCoroutine(Actions.MoveTo(insufficientMessage, messagePos, 0.2f));
        yield return PV.W_P2;
        StartCoroutine(Actions.MoveTo(spinButton, new Vector2(0, spinButton.transform.localPosition.y), 0.2f));
        StartCoroutine(Actions.MoveTo(insufficientMessage, messagePos, 0.2f));
    }

    public void UpdateBalance()
    {
        UIBalance.text = Store.GetBalance("vc").ToString();
    }

    void Update()
    {
        if (isStartedRotating)
        {
            timeToCheckWheel += Time.deltaTime;

            // The one-second minimum keeps the check from firing before the impulse has built up
            // speed; angularVelocity is in degrees per second, so for example at 1.2 s and 1.5
            // deg/s the check becomes armed.
            if(timeToCheckWheel >= 1 && Mathf.Abs(rb.angularVelocity) <= 2)
            {
                isToCheckWheel = true;
            }
        }

        // Eases this object's own local rotation back toward PV.V_0_0_0 every frame, at a factor
        // of deltaTime/0.1.
        gameObject.transform.localRotation = Quaternion.Slerp(gameObject.transform.localRotation, Quaternion.Euler(PV.V_0_0_0), Time.deltaTime / 0.1f);

        UpdateBalance();
    }

    void OnTriggerStay2D(Collider2D colliderInfo)
    {
        if (isToCheckWheel)
        {
            // Both flags clear before the component lookup, so each spin yields at most one
            // result, and none if the touching collider has no FourtuneWheelPart.
            isStartedRotating = false;
            isToCheckWheel = false;

            FourtuneWheelPart part = colliderInfo.gameObject.GetComponent<FourtuneWheelPart>();

            if (part != null)
            {
                StartCoroutine(_ChangeColors(part));
            }
        }
    }

    void OnTriggerEnter2D(Collider2D colliderInfo)
    {
        // Comparing with lastCollidedPart plays one hook tick per newly entered wheel-layer object
        // instead of repeating on the same one.
        if (colliderInfo.gameObject.layer == Layers.Instance.WHEEL && isStartedRotating && lastCollidedPart != colliderInfo.gameObject)
        {
            lastCollidedPart = colliderInfo.gameObject;
            SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationHook);
        }
    }

    private IEnumerator _ChangeColors(FourtuneWheelPart part)
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.wheelStopRotation);

        // The original sprite is kept so each of the three flashes restores it, leaving the
        // segment unchanged when the payout happens.
        Sprite partSprite = part.sprite.sprite;
        part.sprite.sprite = selectedSprite;
        yield return PV.W_P2;
        part.sprite.sprite = partSprite;
        yield return PV.W_P2;
        part.sprite.sprite = selectedSprite;
        yield return PV.W_P2;
        part.sprite.sprite = partSprite;
        yield return PV.W_P2;
        part.sprite.sprite = selectedSprite;
        yield return PV.W_P2;
        part.sprite.sprite = partSprite;

        yield return PV.W_P2;
        OpenResultPanel((int)part.value);
    }

    private void OpenResultPanel(int value)
    {
        Store.Give("vc", value);
        // Stopping first makes Play restart the burst from the beginning even if the previous one
        // is still running.
        ps.Stop();
        ps.Play();
        SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationFinish);

        UIResultPanel.gameObject.SetActive(true);
        UIResultValue.text = value.ToString();

        AnalyticsService.Report("fortune_wheel_ended", value);
    }

    private void CloseResultPanel(System.Action<bool> isClosed)
    {
        UIResultPanel.gameObject.SetActive(false);
        isClosed(true);
    }
}
