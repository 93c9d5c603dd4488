/*
 * Swaps full-screen UI pages. Show fades in a loading panel, hides or destroys the current page,
 * instantiates the requested prefab stretched over the canvas, and optionally fades the panel out.
 * Pages are matched by name to the prefab fields gathered at start, so the page being left is
 * remembered as previousActivePage. isShowing drops further Show calls until a transition
 * finishes. Each page gets a UIPage, so its scripts receive the enable and disabling messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class UI : MonoBehaviour {

    public static UI Instance;
	public Canvas UICanvas;
	public Image iLoadingPanel;
    public static bool IsGamePlayUIActive;
	public GameObject menuPrefab;
	public GameObject gamePlayPrefab;
	public GameObject gameOverPrefab;
	public GameObject fortuneWheelPrefab;
	public GameObject purchasePrefab;
    public GameObject languagePrefab;

	[HideInInspector]
	public GameObject previousActivePage;
	public GameObject currentActivePage;

	private List<GameObject> pages = new List<GameObject>();

	public bool isShowing;

	void Awake() {
		if(Instance == null)
		{
			Instance = this;
		}
	}
	void Start () {
		InitPages ();
	}

	private void InitPages(){

		if (currentActivePage) {
			currentActivePage.AddComponent<UIPage>();	
		}

		// Reads every public field. A field that isn't a GameObject, or whose name can't be
		// resolved once the fixed-length prefix is removed from the field text, throws and is
		// skipped by the catch.
		var fieldInfos = GetType().GetFields();

		foreach (var item in fieldInfos) {
			string itemName = item.ToString();
			try{
				string fieldName = itemName.Remove(0,23);
				var g = (GameObject)GetType().GetField(fieldName).GetValue(this);

				if(g != null && fieldName != "currentActivePage" && fieldName != "previousActivePage")
				pages.Add(g);

			}catch{
				
			}
		}
	}

	public void Show(GameObject UIPagePrefab, bool isToDestroy = true, bool isToShowLoadingPanel = true, bool autoHideLoadingPanel = true){
        if (!isShowing)
        {
            isShowing = true;
            StartCoroutine(ShowingUI(UIPagePrefab, isToDestroy, isToShowLoadingPanel, autoHideLoadingPanel));
        }
	}

	public void Hide( System.Action<bool> isFinished, bool isToDestroy = true){
		// The page is hidden, and isFinished called, only when the page's scripts invoke the
		// callback passed with OnUIDisabling.
		currentActivePage.GetComponent<UIPage>().Hide(delegate(bool isHidden) {
			HideCurrentPage(isToDestroy);
			isFinished(true);
		});
	}

	public void HideLoadingPanel(){
		StartCoroutine(HidingLoadingPanel());
	}

	public static IEnumerator MoveTo(Transform trans, Vector3 position, float duration){
		Vector3 startPosition = trans.localPosition;
		float t = 0;
		// The last step can push t past 1, but Vector3.Lerp clamps it, so the object ends exactly
		// at position.
		while (t < 1){
			t += Time.deltaTime / duration;
			trans.localPosition = Vector3.Lerp(startPosition, position, t);
			yield return null;
		}
	}

	public static IEnumerator ChangeColor(Image image, Color color, float duration){
		Color currentColor = image.color;
		
		for (float t = 0; t <= 1;t += Time.deltaTime / duration ) {
			// Each frame lerps from the color already changed, so the change eases out rather than
			// moving at a steady rate.
			currentColor = Color.Lerp(currentColor, color, t );
			image.color = currentColor;
			yield return null;
		}
	}

	private IEnumerator FadeTo(Image image, float aValue, float duration){
		Color currentColor = image.color;
		Color targetColor = currentColor;
		targetColor.a = aValue;
		float t = 0;
		while (t < 1){
			t += Time.deltaTime / duration;
			image.color = Color.Lerp(currentColor, targetColor,t);
			yield return null;
		}
	}

	IEnumerator ShowingUI(GameObject UIPagePrefab, bool isToDestroy, bool isToShowLoadingPanel, bool autoHideLoadingPanel){
		if (isToShowLoadingPanel) {
			iLoadingPanel.gameObject.SetActive (true);
			yield return StartCoroutine(FadeTo(iLoadingPanel, 1, 0.2f));
		}

		HideCurrentPage(isToDestroy);

		GameObject gUIpage = Instantiate(UIPagePrefab);
		gUIpage.transform.SetParent(UICanvas.transform);
		gUIpage.transform.localScale = UIPagePrefab.transform.localScale;
		gUIpage.GetComponent<RectTransform>().offsetMax = Vector3.zero;
		gUIpage.GetComponent<RectTransform>().offsetMin = Vector3.zero;
		gUIpage.transform.localRotation = UIPagePrefab.transform.localRotation;
		gUIpage.transform.localPosition = Vector3.zero;
		gUIpage.AddComponent<UIPage>();
		gUIpage.SetActive(true);
		// Naming the instance after the prefab drops Unity's (Clone) suffix, which lets
		// HideCurrentPage match it to a prefab in pages.
		gUIpage.name = UIPagePrefab.name;
		currentActivePage = gUIpage;

		// With autoHide off, the panel stays up until a page script calls HideLoadingPanel.
		if (autoHideLoadingPanel) {
			HideLoadingPanel();
		}
		else
		yield return null;

        isShowing = false;
	}

	IEnumerator HidingLoadingPanel() {
		yield return StartCoroutine(FadeTo(iLoadingPanel, 0f, 0.2f));
		iLoadingPanel.gameObject.SetActive(false);
	}

	void HideCurrentPage(bool isToDestroy){		
		if (currentActivePage) {
			for(int i = 0,j=pages.Count; i < j; i++){
				if(currentActivePage.name == pages[i].name)
				{
					previousActivePage = pages[i];
					break;
				}
			}
			
			if(isToDestroy)
				Destroy(currentActivePage);
		}
	}
}
