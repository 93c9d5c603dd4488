/*
 * Once at start, and only if a Localize instance exists, sets the mesh's sorting order and fills
 * the TextMesh with the localized value keyed by the game object's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextMeshLocalization : MonoBehaviour
{
	public bool isNewLineInstadeOfSpace = false;
	public int orderInLayer = 999;

	void Start()
	{
		if(Localize.Instance != null)
		{
			GetComponent<MeshRenderer>().sortingOrder = orderInLayer;

			if(!isNewLineInstadeOfSpace)
			{
				gameObject.GetComponent<TextMesh>().text = Localize.Instance.GetTextValue(gameObject.name);
			}
			else
			{
				string txtValue = Localize.Instance.GetTextValue(gameObject.name);
				int indOfSpace = txtValue.IndexOf(" ");

				// Only the first space becomes a newline, and only when it is not at index 0, so
				// "GAME OVER" becomes two lines.
				if(indOfSpace > 0)
				{
					txtValue = ReplaceSpace(txtValue,indOfSpace,1,"\n");
				}

				gameObject.GetComponent<TextMesh>().text = txtValue;
			}
		}
	}

	private static string ReplaceSpace(string str, int index, int length, string replace)
	{
		return str.Remove(index, Mathf.Min(length, str.Length - index))
			.Insert(index, replace);
	}
}
