/*
 * At Start, runs the inspector text through ArabicFixer and puts the result in this object's
 * TextMesh.
 */
using ArabicSupport;
using UnityEngine;

public class Fix3dTextCS : MonoBehaviour
{
	public string text;

	public bool tashkeel = true;

	public bool hinduNumbers = true;
	private void Start()
	{
		gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(this.text, this.tashkeel, this.hinduNumbers);
	}

	private void Update()
	{
	}
}
