/*
 * Builds a second GUIText named sub beside this object's own, copying its text and style once in
 * Awake. The copy draws with a shared material loaded from Resources on first use and is shifted
 * by 0.002 right, 0.002 down and -0.002 in z. Later changes to the main text are not mirrored.
 */
using UnityEngine;

public class SubText : MonoBehaviour {

	[HideInInspector] public GUIText 	text_main;
	[HideInInspector] public GUIText 	text_sub;
	public static Material 	sub_material;
	
	void Awake () 
	{
		if(sub_material == null)
			sub_material = (Material)Resources.Load("mat_magistral_black");

		// get text main
		text_main = GetComponent<GUIText>();


		
		// make subtext
		GameObject	subObject = new GameObject("sub");
		subObject.transform.localPosition = transform.localPosition;
		subObject.transform.localScale = transform.localScale;
		// SetParent with false keeps the copied position and scale as local values under the same
		// parent.
		if(transform.parent != null)
			subObject.transform.SetParent(transform.parent, false);
		
		text_sub = subObject.AddComponent<GUIText>();

		// match props
		text_sub.text = text_main.text;
		text_sub.anchor = text_main.anchor;
		text_sub.alignment = text_main.alignment;
		text_sub.pixelOffset = text_main.pixelOffset;
		text_sub.lineSpacing = text_main.lineSpacing;
		text_sub.tabSize = text_main.tabSize;
		text_sub.font = text_main.font;
		text_sub.material = sub_material;
		text_sub.fontSize = text_main.fontSize;
		text_sub.fontStyle = text_main.fontStyle;
		text_sub.color = text_main.color;
		text_sub.transform.localPosition += new Vector3(0.002f, -0.002f, -0.002f);
	}
}
