/*
 * At Awake, gives a GUIText or TextMesh on this object the current language's font, and can shift
 * the object by an offset scaled to screen height.
 */
using UnityEngine;

public class SetFontAwake : MonoBehaviour
{
	public bool IsGUIText;
	public bool IsMeshText;
	public bool PushDownOther;
	public float PushDownVal = 0.1f;

	private void Awake()
	{
		if (this.IsGUIText)
		{
			this.guiText.font = FPLocalization.Instance.GetFont();
		}
		// Font ID 0 leaves mesh text unchanged; mesh text also needs its renderer material
		// swapped, because the font's material carries the glyph texture.
		if (this.IsMeshText && FPLocalization.Instance.SelectedFontID != 0)
		{
			this.GetComponent<TextMesh>().font = FPLocalization.Instance.GetFont();
			this.GetComponent<Renderer>().material = FPLocalization.Instance.GetFont().material;
		}
		if (this.PushDownOther && FPLocalization.Instance.SelectedFontID != 0 && FPLocalization.Instance.ISOLanguage != "tr" && FPLocalization.Instance.ISOLanguage != "th" && FPLocalization.Instance.ISOLanguage != "ko" && FPLocalization.Instance.ISOLanguage != "ar")
		{
			// The offset scales against an 800-pixel height: PushDownVal 0.1 on a 1600-pixel
			// screen adds 0.2 to local y.
			base.transform.localPosition += new Vector3(0f, this.PushDownVal * (Screen.height / 800f), 0f);
		}
	}
}
