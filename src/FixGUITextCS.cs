/*
 * At Start, runs the inspector text through ArabicFixer and puts the result in this object's
 * GUIText.
 */
using ArabicSupport;
using UnityEngine;

public class FixGUITextCS : MonoBehaviour
{
	public string text;

	public bool tashkeel = true;

	public bool hinduNumbers = true;
	private void Start()
	{
		this.gameObject.guiText.text = ArabicFixer.Fix(this.text, this.tashkeel, this.hinduNumbers);
	}

	private void Update()
	{
	}
}
