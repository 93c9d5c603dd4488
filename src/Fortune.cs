/*
 * Sets up an eight-part prize wheel, spins it with a random impulse torque, and pays out the value
 * of the part that rests against the hook once the wheel stops. Start colours the parts and fills
 * two dictionaries, keyed by part object, with each part's renderer and numeric value. Rotate
 * hides the buttons and arms the spin. Update flags the wheel as stopped once it has spun for at
 * least one second and its angular speed is near zero. The next OnColliderStay call then grants
 * the value, restores the buttons and blinks the part before calling the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fortune : MonoBehaviour
{
    public Color selectedColor,
        cellColor1,
        cellColor2;

    public Sprite[] valueSprites;


    private GameObject hook,
        wheel;
    private Rigidbody wheelRb;

    /// <summary>
    /// Flips between 0 and 1 on each SetBG call, so neighbouring parts alternate colours: parts 1,
    /// 3, 5 and 7 get cellColor1.
    /// </summary>
    private int colorSetIndex = 0;

    public static Fortune Instance;
    private System.Action<int> isFinished;

    private GameObject lastCollidedPart;
    private bool isToCheckWheel;
    public bool isStartedRotating;
    private float timeToCheckWheel;

    void Awake()
    {
        // Only the first instance is stored; later instances stay alive but are not referenced
        // here.
        if (Instance == null)
            Instance = this;
    }
    void Start()
    {
        hook = transform.Find("Hook").gameObject;
        wheel = transform.Find("Wheel").gameObject;
        wheelRb = wheel.GetComponent<Rigidbody>();
        GameObject wheelParts = wheel.transform.Find("WheelParts").gameObject;
        // Parts are looked up as Part1 to Part8, and part i shows valueSprites[i-1], so the array
        // needs at least eight sprites.
        for (int i = 1; i < 9; i++)
        {
            GameObject part = wheelParts.transform.Find("Part" + i).gameObject;
            SetBG(part);
            SetValue(part, i);
        }
    }

    private void SetBG(GameObject part)
    {
        if (colorSetIndex > 1)
            colorSetIndex = 0;

        SpriteRenderer sr = part.transform.Find("BgSprite").gameObject.GetComponent<SpriteRenderer>();
        sr.color = colorSetIndex == 0 ? cellColor1 : cellColor2;
        colorSetIndex++;
        partRendererKeyValue.Add(part, sr);
    }

    Dictionary<GameObject, int> partValue = new Dictionary<GameObject, int>();
    Dictionary<GameObject, SpriteRenderer> partRendererKeyValue = new Dictionary<GameObject, SpriteRenderer>();

    private void SetValue(GameObject part, int index)
    {
        var sr = part.transform.Find("Value").gameObject.GetComponent<SpriteRenderer>();
        sr.sprite = valueSprites[index - 1];
        // The sprite name must parse as an integer: a sprite named "50" pays 50, and any other
        // name makes Convert throw.
        partValue.Add(part, Convert.ToInt32(valueSprites[index - 1].name));
    }

    public void Rotate(System.Action<int> isFinished)
    {
        UIFortune.Instance.rotateButton.SetActive(false);
        UIFortune.Instance.watchAdButton.SetActive(false);
        isStartedRotating = true;
        isToCheckWheel = false;
        timeToCheckWheel = 0;
        // The integer overload of Range excludes its upper bound, so the impulse is between 200
        // and 349.
        wheelRb.AddTorque(Vector3.forward * UnityEngine.Random.Range(200, 350), ForceMode.Impulse);
        this.isFinished = isFinished;
        SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotation);
    }

    void Update()
    {
        if (isStartedRotating)
        {
            timeToCheckWheel += Time.deltaTime;
            // Velocity is not tested during the first second of a spin.
            if (timeToCheckWheel >= 1)
            {
                if (Math.Abs(wheelRb.angularVelocity.magnitude) <= 0.001f)
                {
                    isToCheckWheel = true;
                }
            }
        }

        // Slerp clamps its t argument at 1, so when a frame takes 0.1 seconds or longer the hook
        // snaps straight back to rest.
        hook.transform.localRotation = Quaternion.Slerp(hook.transform.localRotation, Quaternion.Euler(PV.V_0_0_0), Time.deltaTime / 0.1f);
    }

    public void OnColliderStay(Collider colliderInfo)
    {
        if (isToCheckWheel)
        {
            isStartedRotating = false;
            isToCheckWheel = false;

            // The touching collider's parent must be one of the registered parts; any other parent
            // makes the dictionary lookup throw.
            SpriteRenderer sr = partRendererKeyValue[colliderInfo.transform.parent.gameObject];
            var value = partValue[colliderInfo.transform.parent.gameObject];
            Store.Give("vc", value);
            UIFortune.Instance.rotateButton.SetActive(true);
            UIFortune.Instance.CheckWatchAdButton();
            SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationFinish);
            StartCoroutine(_ChangeColors(sr, value));
        }
    }

    public void OnColliderEnter(Collider colliderInfo)
    {
        // Comparing with the last collider gives one tick per new part, not repeated ticks from
        // the same collider.
        if (isStartedRotating && lastCollidedPart != colliderInfo.gameObject)
        {
            lastCollidedPart = colliderInfo.gameObject;
            hook.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -10));
            SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationHook);
        }
    }

    /// <summary>
    /// Blinks the part four times, holding each colour for PV.W_P2, and runs the callback only
    /// after its original colour is restored.
    /// </summary>
    private IEnumerator _ChangeColors(SpriteRenderer sr, int value)
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.wheelStopRotation);
        Color initColor = sr.color;
        sr.color = selectedColor;
        yield return PV.W_P2;
        sr.color = initColor;

        yield return PV.W_P2;
        sr.color = selectedColor;

        yield return PV.W_P2;
        sr.color = initColor;

        yield return PV.W_P2;
        sr.color = selectedColor;

        yield return PV.W_P2;
        sr.color = initColor;

        yield return PV.W_P2;
        sr.color = selectedColor;

        yield return PV.W_P2;
        sr.color = initColor;
        isFinished(value);
    }
}
