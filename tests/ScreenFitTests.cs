/*
 * Checks the components that fit UI and cameras to the screen, setting Screen.width and height
 * through Fit and reading scales, pixel insets and camera rects after a frame. Most objects are
 * built inactive by Off so their fields can be set before they wake. Dispose puts the screen back
 * to 1280x720 before the base Dispose, so later tests start from that size.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenFitTests : GameTest, IDisposable
{
	void IDisposable.Dispose() { Fit(1280, 720); Dispose(); }

	static void Fit(int w, int h) { Screen.width = w; Screen.height = h; }

	static void Near(Rect r, float x, float y, float w, float h)
	{
		// All four fields are compared at once with a 0.01 tolerance, so a failure shows every
		// value.
		Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }, (a, b) => Math.Abs(a - b) < 0.01f);
	}

	// Inactive until its inspector values are set, as a scene would load it.
	static GameObject Off(string name) { return Scene.Child(null, name, false); }

	[Fact]
	public void FixRatioFollowsTheScreenAspectFromTheNextFrame()
	{
		Engine.Reset();
		// Y becomes width over height one frame after creation, and again the frame after the
		// screen changes; x and z are kept.
		FixRatio panel = Scene.Add<FixRatio>(null, "Panel");
		panel.transform.localScale = new Vector3(2, 1, 5);
		Host.Frames(1);
		Assert.Equal(new Vector3(2, 1280 / 720f, 5), panel.transform.localScale);
		Fit(1024, 768);
		Host.Frames(1);
		Assert.Equal(new Vector3(2, 1024 / 768f, 5), panel.transform.localScale);
	}

	// Linear in the aspect: 1:1 gives 0.6, 2:1 gives 1.15, wider extrapolates.
	[Theory]
	[InlineData(1000, 1000, 0.6f)]
	[InlineData(2000, 1000, 1.15f)]
	[InlineData(3000, 1000, 1.7f)]
	public void CockpitScalesWithTheAspect(int w, int h, float scale)
	{
		Engine.Reset();
		Fit(w, h);
		CockpitScaling c = Scene.Add<CockpitScaling>(null, "Cockpit");
		Host.Frames(1);
		// The slope is 0.55 per unit of aspect, so 3:1 gives 0.6 + 2·0.55 = 1.7.
		Assert.Equal(Vector3.one * scale, c.transform.localScale);
	}

	// On 1600x480 the width factor is 2 and the height factor 1.
	[Theory]
	[InlineData(false, false, 20, 20, 200, 50)]
	[InlineData(true, false, 20, 40, 200, 100)]
	[InlineData(false, true, 10, 20, 100, 50)]
	[InlineData(true, true, 20, 40, 200, 100)]
	public void GUITexScaleScalesTheInsetFrom800x480(bool onlyWidth, bool onlyHeight, float x, float y, float w, float h)
	{
		Engine.Reset();
		Fit(1600, 480);
		GameObject g = Off("Texture");
		GUITexScale s = g.AddComponent<GUITexScale>();
		s.SelfTexture = g.AddComponent<GUITexture>();
		// From inset (10, 20, 100, 50): by default x and w double and y and h stay. OnlyUseWidth
		// doubles all four and OnlyUseHeight keeps all four; with both set, width wins.
		s.SelfTexture.pixelInset = new Rect(10, 20, 100, 50);
		s.OnlyUseWidth = onlyWidth;
		s.OnlyUseHeight = onlyHeight;
		g.SetActive(true);
		Host.Frames(1);
		Near(s.SelfTexture.pixelInset, x, y, w, h);
	}

	[Fact]
	public void FitToScreenAndFullscreenCoverTheScreenAsFirstSeen()
	{
		Engine.Reset();
		Fit(800, 600);
		GameObject g = Off("Back");
		GUITexture back = g.AddComponent<GUITexture>();
		g.AddComponent<FitToScreen>().TargetTexture = back;
		g.SetActive(true);
		GUITexture full = Scene.Add<GUITexture>(null, "Full");
		full.gameObject.AddComponent<Fullscreen>();
		Host.Frames(1);
		// Both read the screen size when first seen, so after resizing to 1024x768 they still
		// cover 800x600.
		Fit(1024, 768);
		Host.Frames(1);
		Near(back.pixelInset, 0, 0, 800, 600);
		Near(full.pixelInset, 0, 0, 800, 600);
	}

	// On 1600x960 an override of 200x100 less extra space 20 (scaled) leaves 360x200; a parent inset of 300x100 leaves 260x100.
	// GUIText is 10 pixels a letter and 20 a line at font size 20. Only shrinks; z becomes 0.
	[Theory]
	[InlineData(200, true, 60, 1, 0.6f, 0.6f)]
	[InlineData(200, true, 30, 20, 1f, 1f)]
	[InlineData(200, false, 60, 20, 0.6f, 0.5f)]
	[InlineData(0, true, 52, 1, 0.5f, 0.5f)]
	public void ScaleToParentShrinksTextToFit(int widthOverride, bool keep, int letters, int lines, float sx, float sy)
	{
		Engine.Reset();
		Fit(1600, 960);
		GameObject g = Off("Text");
		GUIText text = g.AddComponent<GUIText>();
		text.fontSize = 20;
		text.text = string.Join("\n", Enumerable.Repeat(new string('x', letters), lines));
		ScaleToParent s = g.AddComponent<ScaleToParent>();
		s.ParentGUITexture = Scene.Add<GUITexture>(null, "Parent");
		s.ParentGUITexture.transform.localScale = Vector3.zero;
		s.ParentGUITexture.pixelInset = new Rect(0, 0, 300, 100);
		s.PixelWidthOverride = widthOverride;
		s.PixelHeightOverride = 100;
		s.ExtraSpaceWidth = 20;
		// With KeepProportions the width ratio sets both axes. Row 2 is 300 wide in 360, so 1.2,
		// capped at 1, even though its 400 height would need 0.5. Without it each axis fits on its
		// own: 360/600 = 0.6 and 200/400 = 0.5.
		s.KeepProportions = keep;
		g.SetActive(true);
		Host.Frames(1);
		Assert.Equal(new Vector3(sx, sy, 0), g.transform.localScale);
	}

	// A main camera showing 72 pixels a unit: the 10x2 text is 720 pixels wide.
	[Fact]
	public void ScaleToParentTextMeshFitsOverrideOrParentAndRefitsOnEnable()
	{
		Engine.Reset();
		Camera cam = Scene.Add<Camera>(null, "Main Camera");
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.transform.position = new Vector3(0, 0, -10);
		Func<ScaleToParentTextMesh> text = () =>
		{
			GameObject g = Off("Text");
			g.transform.localScale = new Vector3(10, 2, 1);
			g.AddComponent<TextMesh>();
			g.AddComponent<MeshRenderer>();
			return g.AddComponent<ScaleToParentTextMesh>();
		};
		ScaleToParentTextMesh a = text(), b = text();
		a.PixelWidthOverride = 360;
		b.ParentRenderer = Scene.Add<MeshRenderer>(null, "Panel");
		b.ParentRenderer.transform.localScale = new Vector3(5.5f, 1, 1);
		b.ExtraSpaceWidth = 22.5f;
		a.gameObject.SetActive(true);
		b.gameObject.SetActive(true);
		// Override 360 against the 720-pixel text halves the width scale from 10 to 5.
		Assert.Equal(new Vector3(5, 1, 1), a.transform.localScale);
		Assert.Equal(new Vector3(5, 1, 1), b.transform.localScale);
		a.gameObject.SetActive(false);
		a.PixelWidthOverride = 180;
		// Refitting on enable starts from the current scale: 180 of the 360 pixels now shown
		// halves it again, to 2.5 by 0.5.
		a.gameObject.SetActive(true);
		Assert.Equal(new Vector3(2.5f, 0.5f, 1), a.transform.localScale);
	}

	// On 2048x768: widths and x from 1024 (arrows square by width), heights and y from 768, undo and exit square by height.
	[Fact]
	public void MobileControlsScaleFrom1024x768()
	{
		Engine.Reset();
		// The width factor here is 2048/1024 = 2 and the height factor 1, so the left arrow's
		// width-based square is 240 pixels a side.
		Fit(2048, 768);
		foreach (string n in new[] { "brake", "throttle", "left", "right", "undo", "jump", "esc" }) Scene.Add<GUITexture>(null, n);
		mobileControlsCS m = Scene.Add<mobileControlsCS>(null, "Controls");
		Host.Frames(1);
		Near(m.left.GetComponent<GUITexture>().pixelInset, 30, 22, 240, 240);
		Near(m.throttle.GetComponent<GUITexture>().pixelInset, 1757.2f, 20, 220, 120);
		Near(m.undo.GetComponent<GUITexture>().pixelInset, 1817.2f, 670.9f, 95, 95);
		Near(m.exit.GetComponent<GUITexture>().pixelInset, 20, 670.9f, 95, 95);
	}

	[Fact]
	public void UIViewportFitsTheCameraToItsMarkersAndStopsWhileTopLeftIsOff()
	{
		Engine.Reset();
		Camera main = Scene.Add<Camera>(null, "Main Camera");
		main.tag = "MainCamera";
		main.orthographic = true;
		main.transform.position = new Vector3(0, 0, -10);
		UIViewport v = Scene.Add<Camera>(null, "Viewport").gameObject.AddComponent<UIViewport>();
		v.fullSize = 2;
		v.topLeft = Scene.Child(null, "TopLeft").transform;
		v.topLeft.position = new Vector3(0, 2.5f, 0);
		v.bottomRight = Scene.Child(null, "BottomRight").transform;
		// With the main camera at its default orthographic size of 5, the markers span the right
		// half of the screen from a quarter to three quarters up. That gives rect (0.5, 0.25, 0.5,
		// 0.5) and an orthographic size of fullSize · 0.5 = 1.
		v.bottomRight.position = new Vector3(5 * 1280 / 720f, -2.5f, 0);
		Host.Frames(1);
		Camera cam = v.GetComponent<Camera>();
		Near(cam.rect, 0.5f, 0.25f, 0.5f, 0.5f);
		Assert.Equal(1f, cam.orthographicSize, 3);
		// Deactivating topLeft disables the viewport camera on the next frame.
		v.topLeft.gameObject.SetActive(false);
		Host.Frames(1);
		Assert.False(cam.enabled);
	}

	[Fact]
	public void SetCullRangesLimitsOnlyTheDefaultLayerAndReappliesOnKeyO()
	{
		Engine.Reset();
		Camera cam = Scene.Add<Camera>(null, "Camera");
		SetCullRanges s = cam.gameObject.AddComponent<SetCullRanges>();
		s.SelfCamera = cam;
		Host.Frames(1);
		// Changing the field alone has no effect: layer 0 keeps the 200 applied at start until the
		// O key applies 50. Every other layer stays at 0.
		s.MinorObjectViewDistance = 50;
		Host.Frames(1);
		Assert.Equal(200f, cam.layerCullDistances[0]);
		Input.SetKey(KeyCode.O, true);
		Host.Frames(1);
		Input.SetKey(KeyCode.O, false);
		Assert.Equal(50f, cam.layerCullDistances[0]);
		Assert.Equal(0f, cam.layerCullDistances.Skip(1).Max());
	}
}
