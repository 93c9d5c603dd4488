/*
 * Holds the visuals for one shop item: at start a non-character item puts its texture on its mesh
 * material, and selecting the item hands it to PurchaseManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfo : MonoBehaviour
{
	public Image characterImage;
	public GameObject character;
	public Transform characterRotationT;

    public Texture texture;
    public Color particleColor;
    public Image Bg;
    public GameObject locker;
    public bool isCharacter;
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    
    void Start()
    {
        if (!isCharacter)
        {
            meshRenderer.material.mainTexture = texture;
        }
    }

    public void Select()
    {
        PurchaseManager.Instance.Select(this);
    }
}
