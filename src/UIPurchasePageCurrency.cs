using UnityEngine;
using UnityEngine.UI;

public class UIPurchasePageCurrency : MonoBehaviour
{
    static UIPurchasePageCurrency Instance;
    public Text currencyText;
    public Animator notEnoughCurrency;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Shows the balance once the page is up, and hides the loading panel that UIButton.Purchase leaves
    /// up.
    /// </summary>
    void OnUIEnable()
    {
        UpdateCurrency(Store.GetBalance("vc"));
        UI.Instance.HideLoadingPanel();
    }

    /// <summary>
    /// Does nothing when no purchase page is open.
    /// </summary>
    public static void UpdateCurrency(int currency)
    {
		if (Instance != null) {
			Instance.currencyText.text = currency.ToString();
		}
    }

    /// <summary>
    /// Plays a sound and fires the animator trigger "TriggerNotEnoughCurrency", which must exist on
    /// the controller.
    /// </summary>
    public static void NotEnoughCurrency()
    {
		if (Instance != null) {
			SoundManager.Instance.PlaySound (SoundManager.Instance.notEnoughRuby);
			Instance.notEnoughCurrency.SetTrigger ("TriggerNotEnoughCurrency");
		}
    }
}
