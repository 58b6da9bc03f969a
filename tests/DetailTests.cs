/*
 * Tests single components in isolation. Each test starts from Engine.Reset and builds only the
 * objects the component needs, often switched off so its fields can be filled before the object is
 * activated. It then advances time through Host and checks what the component changes: renderer
 * flags, texts, scales, positions, angles and colours.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DetailTests : GameTest
{
	[Fact]
	public void CockpitLightFlashesAtItsIntervalUntilSetSteady()
	{
		Engine.Reset();
		GameObject panel = Scene.Child(null, "Cockpit", false);
		CockpitLightManager lights = panel.AddComponent<CockpitLightManager>();
		MeshRenderer lamp = Scene.Add<MeshRenderer>(panel, "Light_lowalt");
		lights.LightRefID.Add(lamp.gameObject.AddComponent<LightHandler>());
		lights.LightRefString.Add("lowalt");
		panel.SetActive(true);
		// With a 0.5-second interval the lamp is on at 0.45 s and off by 0.55 s. It is on again by
		// 0.45 + 0.1 + 0.55 = 1.1 s.
		lights.SetLightFlash("lowalt", 0.5f);
		Host.Seconds(0.45f);
		Assert.True(lamp.enabled);
		Host.Seconds(0.1f);
		Assert.False(lamp.enabled);
		Host.Seconds(0.55f);
		Assert.True(lamp.enabled);
		lights.SetLight("lowalt", false);
		Assert.False(lamp.enabled);
		// SetLight ends the flashing: off stays off, and on stays on through 1.5 more seconds.
		lights.SetLight("lowalt", true);
		Host.Seconds(1.5f);
		Assert.True(lamp.enabled);
	}

	[Fact]
	public void LoadDotsCountsUpEveryFifthOfASecondThenStartsOver()
	{
		Engine.Reset();
		GUIText text = Scene.Add<GUIText>(null, "Loading");
		text.text = "Load.ing";
		text.gameObject.AddComponent<loadDots>();
		string[] shown = new string[5];
		// The 0.1-second start puts each read between steps: the reads at 0.3, 0.5, 0.7, 0.9 and
		// 1.1 s show 1, 2, 3, 0 and 1 dots. The dot inside the starting text is not kept.
		Host.Seconds(0.1f);
		for (int i = 0; i < 5; i++) { Host.Seconds(0.2f); shown[i] = text.text; }
		Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading", "Loading." }, shown);
	}

	// Two gold stars of three: all start at zero scale, pop one after another once the one before has slowed,
	// and when the last has stopped only the gold ones bounce once more.
	[Fact]
	public void StarsPopInTurnAndOnlyGoldOnesBounceAtTheEnd()
	{
		Engine.Reset();
		// TotalGoldStars is static, so it is set before activation: the first two stars get the
		// gold texture and the third the silver one.
		StarAnimation.TotalGoldStars = 2;
		GameObject g = Scene.Child(null, "Stars", false);
		StarAnimation anim = g.AddComponent<StarAnimation>();
		anim.GoldStar = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		anim.SilverStar = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		for (int i = 0; i < 3; i++) anim.Stars.Add(Scene.Add<GUITexture>(g, "Star" + i));
		g.SetActive(true);
		Assert.Equal(new[] { anim.GoldStar, anim.GoldStar, anim.SilverStar }, anim.Stars.Select(s => s.texture));
		// All three stay at zero scale until 0.45 s. By 0.65 s the first has grown while the
		// second is still at zero.
		Host.Seconds(0.45f);
		Assert.All(anim.Stars, s => Assert.Equal(Vector3.zero, s.transform.localScale));
		Host.Seconds(0.2f);
		Assert.True(anim.Stars[0].transform.localScale.x > 0);
		Assert.Equal(Vector3.zero, anim.Stars[1].transform.localScale);
		int frames = 0;
		while (anim.StarSpeed[2] > 0 && frames++ < 10000) Host.Frames(1);
		Host.Frames(1);
		Assert.True(anim.StarSpeed[0] > 0.2f && anim.StarSpeed[1] > 0.2f);
		// One frame after the last star stops, the two gold stars are moving again and the silver
		// one is not.
		Assert.Equal(0f, anim.StarSpeed[2]);
	}

	[Fact]
	public void WinWingsShowTheirStateAndSlideATenthOfTheGapEachFrame()
	{
		Engine.Reset();
		GameObject g = Scene.Child(null, "Win", false);
		Winimation w = Scene.Wire(g.AddComponent<Winimation>());
		// The wing flags are static and are read when the object is switched on: left shows
		// enabled, right shows disabled.
		Winimation.leftWing = true;
		Winimation.rightWing = false;
		Winimation.shouldReset = true;
		g.SetActive(true);
		Host.Frames(1);
		Assert.True(w.win_wing_left_enabled.enabled && !w.win_wing_left_disabled.enabled);
		Assert.True(!w.win_wing_right_enabled.enabled && w.win_wing_right_disabled.enabled);
		Assert.Equal(-2.7f, w.win_wing_left_enabled.transform.localPosition.x, 4);
		Host.Frames(1);
		// Both figures fit wings starting 3 units from centre and closing a tenth of the gap to 0
		// each frame: 3 × 0.9 = 2.7 after one frame, and 2.7 × 0.9 = 2.43 after two.
		Assert.Equal(2.43f, w.win_wing_right_disabled.transform.localPosition.x, 4);
	}

	[Fact]
	public void TweenTogetherTogglesOnItsTimerAndPlaysItsTweensInTurn()
	{
		Engine.Reset();
		GameObject g = Scene.Child(null, "Badge", false);
		TweenTogether t = g.AddComponent<TweenTogether>();
		t.SelfSprite = g.AddComponent<UISprite>();
		t.SpriteNameOriginal = "off";
		t.SpriteNameNew = "on";
		t.AutoTimer = 1f;
		for (int i = 0; i < 2; i++)
		{
			UITweener tween = Scene.Add<TweenAlpha>(g, "Tween" + i);
			tween.enabled = false;
			t.Tweens.Add(tween);
		}
		g.SetActive(true);
		// Activation plays the first tween only.
		Assert.True(t.Tweens[0].enabled && !t.Tweens[1].enabled);
		Host.Seconds(1.01f);
		Assert.Equal("on", t.SelfSprite.spriteName);
		Host.Seconds(1.01f);
		// With AutoTimer 1 the sprite flips each second: "on" at 1.01 s and "off" again at 2.02 s.
		Assert.Equal("off", t.SelfSprite.spriteName);
		t.PlayNextTween();
		Assert.True(t.Tweens[1].enabled);
		Host.Seconds(1.1f);
		t.PlayNextTween();
		// The second call turns tween 0 off at once, and it plays again within 0.51 seconds.
		Assert.False(t.Tweens[0].enabled);
		Host.Seconds(0.51f);
		Assert.True(t.Tweens[0].enabled);
	}

	// Tilt eases the roll toward -3 degrees a unit; mouse pitch is clamped to 60 degrees.
	[Fact]
	public void TiltAndMouseTurnTheirObjectsWithinLimits()
	{
		Engine.Reset();
		RotateWithTilt tilt = Scene.Add<RotateWithTilt>(null, "Dial");
		MouseLook look = Scene.Add<MouseLook>(null, "Head");
		Input.acceleration = new Vector3(1, 0, 0);
		Input.SetAxis("Mouse Y", 10);
		Input.SetAxis("Mouse X", 1);
		try
		{
			Host.Frames(1);
			// A full tilt of 1 moves the roll by half a degree in the first frame, so 0 becomes
			// 359.5.
			Assert.Equal(359.5f, tilt.transform.localEulerAngles.z, 3);
			Host.Seconds(3);
		}
		finally { Input.acceleration = Vector3.zero; Input.SetAxis("Mouse Y", 0); Input.SetAxis("Mouse X", 0); }
		Assert.Equal(357f, tilt.transform.localEulerAngles.z, 2);
		// After three seconds the roll has settled at −3 degrees (357). A Mouse Y of 10 has been
		// clamped at a 60-degree pitch, read as 300.
		Assert.Equal(300f, look.transform.localEulerAngles.x, 2);
	}

	// The waypoints are WaypointCam and its children; after the last the camera heads back to the first.
	[Fact]
	public void FlyCamFliesThroughTheWaypointsAndLoops()
	{
		Engine.Reset();
		GameObject path = Scene.Child(null, "Path");
		path.transform.position = new Vector3(0, 0, 20);
		// Path sits at z 20 and its child Far at z 120 in world space; those are the two
		// waypoints.
		Scene.Child(path, "Far").transform.localPosition = new Vector3(0, 0, 100);
		path.AddComponent<WaypointCam>();
		Transform cam = Scene.Add<FlyCam>(null, "Cam").transform;
		Assert.Equal(2, WaypointCam.waypoints.Length);
		Host.Seconds(12);
		Assert.InRange(cam.position.z, 105f, 120f);
		Host.Seconds(9);
		Assert.InRange(cam.position.z, 20f, 35f);
		Host.Seconds(9);
		// The camera is near Far at 12 s, back near Path at 21 s and near Far again at 30 s.
		Assert.InRange(cam.position.z, 100f, 120f);
	}

	[Fact]
	public void BackgroundSurvivesLevelLoadsAndLaterCopiesGo()
	{
		Engine.Reset();
		GameObject first = Scene.Add<backGroundScript>(null, "Background").gameObject;
		GameObject second = Scene.Add<backGroundScript>(null, "Background").gameObject;
		Host.Frames(1);
		Engine.UnloadScene();
		// A live object counts as true and a destroyed one as false, so only the first background
		// survived the unload.
		Assert.True(first && !second);
	}

	[Fact]
	public void SubTextAddsADarkShadowCopyBesideTheLabel()
	{
		Engine.Reset();
		Material dark = new Material("dark");
		// Registered under this path so that loading "mat_magistral_black" returns this material.
		Resources.Register("mat_magistral_black", dark);
		GameObject hud = Scene.Child(null, "HUD");
		hud.transform.localPosition = new Vector3(3, 2, 0);
		hud.transform.localScale = new Vector3(2, 2, 1);
		GameObject g = Scene.Child(hud, "Score", false);
		g.transform.localPosition = new Vector3(0.5f, 0.5f, 1);
		g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		GUIText main = g.AddComponent<GUIText>();
		main.text = "Score";
		main.fontSize = 30;
		g.AddComponent<SubText>();
		g.SetActive(true);
		// The shadow is found under HUD, so it is a sibling of the label rather than its child.
		GUIText sub = hud.transform.Find("sub").GetComponent<GUIText>();
		Assert.True(sub.text == "Score" && sub.fontSize == 30 && sub.material == dark);
		// The label's (0.5, 0.5, 1) is shifted by +0.002 in x and −0.002 in y and z.
		Assert.Equal(new Vector3(0.502f, 0.498f, 0.998f), sub.transform.localPosition);
		Assert.Equal(g.transform.localScale, sub.transform.localScale);
	}

	// Bobs 0.05 at sin(3t) and spins 120 degrees a second; the water's alpha swings 0.074 around 0.6.
	[Fact]
	public void CoinAndWaterFollowTheirWaves()
	{
		Engine.Reset();
		GameObject g = Scene.Child(null, "Coin", false);
		g.transform.localPosition = new Vector3(0, 1, 0);
		Coin coin = g.AddComponent<Coin>();
		g.SetActive(true);
		MeshRenderer water = Scene.Child(null, "Water", false).AddComponent<MeshRenderer>();
		water.gameObject.AddComponent<MovingWater>();
		water.gameObject.SetActive(true);
		Host.Seconds(0.5f);
		// After 0.5 s the coin has bobbed by sin(3 × 0.5) × 0.05 from its y of 1. It has spun 120
		// × 0.5 = 60 degrees, and the water's alpha is 0.6 + sin(0.5) × 0.074.
		Assert.Equal(1 + Mathf.Sin(1.5f) * 0.05f, coin.transform.localPosition.y, 3);
		Assert.Equal(60f, coin.transform.localEulerAngles.y, 1);
		Assert.Equal(0.6f + Mathf.Sin(0.5f) * 0.074f, water.material.color.a, 3);
	}
}
