/*
 * Scales a GUITexture's pixel inset from a layout made for PreWidth by PreHeight to the current
 * screen. Awake records the original inset and Start multiplies it once.
 */
using UnityEngine;

public class GUITexScale : MonoBehaviour {
	
	public GUITexture SelfTexture;
	public bool OnlyUseHeight;
	public bool OnlyUseWidth;
	
	private float OrigWidth;
	private float OrigHeight;
	private float OrigX;
	private float OrigY;
	
	public float PreWidth = 800;
	public float PreHeight = 480;
	
	void Awake() {
		OrigWidth = SelfTexture.pixelInset.width;
		OrigHeight = SelfTexture.pixelInset.height;
		
		OrigX = SelfTexture.pixelInset.x;
		OrigY = SelfTexture.pixelInset.y;
	}
	
	void Start () {
		float ScaleWidth = Screen.width / PreWidth;
		float ScaleHeight = Screen.height / PreHeight;
		
		Rect ScaledRect = SelfTexture.pixelInset;
		
		// With neither flag set, x and width use the width ratio and y and height the height
		// ratio; OnlyUseWidth wins if both flags are set. On 1600x960 both ratios are 2, so a
		// 100x50 inset becomes 200x100.
		ScaledRect.width = OrigWidth * (OnlyUseWidth ? ScaleWidth : OnlyUseHeight ? ScaleHeight : ScaleWidth);
		ScaledRect.height = OrigHeight * (OnlyUseWidth ? ScaleWidth : OnlyUseHeight ? ScaleHeight : ScaleHeight);
		
		ScaledRect.x = OrigX * (OnlyUseWidth ? ScaleWidth : OnlyUseHeight ? ScaleHeight : ScaleWidth);
		ScaledRect.y = OrigY * (OnlyUseWidth ? ScaleWidth : OnlyUseHeight ? ScaleHeight : ScaleHeight);
		
		SelfTexture.pixelInset = ScaledRect;
		
	}
}
