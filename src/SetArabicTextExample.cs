/*
 * At Start, sets this object's GUIText to the text run through ArabicFixer, with both options on.
 */
using ArabicSupport;
using UnityEngine;

public class SetArabicTextExample : MonoBehaviour
{
	public string text;

	public bool tash;
	private void Start()
	{
		gameObject.guiText.text = ArabicFixer.Fix(this.text, true, true);
	}

	private void Update()
	{
	}
}
