// The example's scene: builds in code what the game's Unity scenes would hold (managers, screens, HUD, camera),
// with the inspector values the scripts need, and registers the prefabs. Used by the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using BT = EventManager.ButtonType;

/// <summary>
/// Start creates and returns a Scene. Root, Managers and UI are filled by Build.
/// </summary>
public class Scene
{
	public GameObject Root, Managers, UI;

	// A clean engine, the saves in prefsPath, the ad server if asked, then the scene built and the first frames run
	// up to the main menu.
	public static Scene Start(string prefsPath, bool adServer = false, SystemLanguage language = SystemLanguage.English)
	{
		// The engine is reset first, then global state such as prefs path, language, opened URLs,
		// the quit flag and the analytics and ad instances is replaced. A second Start on the same
		// process therefore begins from the same blank state.
		Engine.Reset();
		PlayerPrefs.Path = prefsPath;
		Application.systemLanguage = language;
		Application.OpenedURLs.Clear();
		Application.QuitCalled = false;
		TouchScreenKeyboard.Last = null;
		GoogleAnalytics.Instance = new GoogleAnalytics();
		AdMob_Manager.Instance = new AdMob_Manager();
		if (adServer) AdServer.Start();
		Scene s = new Scene();
		s.Build();
		// Three frames run before returning, so the caller gets the scene already at the main
		// menu.
		Host.Frames(3);
		return s;
	}

	/// <summary>
	/// Active is set before parenting. A null parent leaves the object at the top level.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	// Gives every empty inspector reference of c (objects, widgets, cameras, clips) a plain object of its own,
	// as a scene would; script references are set by hand.
	public static T Wire<T>(T c) where T : Component
	{
		// Only public instance fields are visited. Fields of other types, such as game scripts,
		// are left as they are.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			object v = f.GetValue(c);
			// A field counts as empty when it is null, or when it holds a UnityEngine.Object that
			// compares as false through its bool conversion. Anything else is kept.
			if (v != null && !(v is Object && !(Object)v)) continue;
			// Each empty field gets a child named after the field. A UITweener field gets a
			// concrete TweenAlpha. Other components are created only if they are from the
			// UnityEngine namespace or have a name starting with "UI", and are not abstract.
			// Clips, fonts, textures and materials are created directly, with no child object.
			if (t == typeof(GameObject)) f.SetValue(c, Child(c.gameObject, f.Name));
			else if (t == typeof(Transform)) f.SetValue(c, Child(c.gameObject, f.Name).transform);
			else if (t == typeof(UITweener)) f.SetValue(c, Child(c.gameObject, f.Name).AddComponent<TweenAlpha>());
			else if (typeof(Component).IsAssignableFrom(t) && (t.Namespace == "UnityEngine" || t.Name.StartsWith("UI")) && !t.IsAbstract)
				f.SetValue(c, Child(c.gameObject, f.Name).AddComponent(t));
			else if (t == typeof(AudioClip) || t == typeof(Font) || t == typeof(Texture) || t == typeof(Material))
				f.SetValue(c, Activator.CreateInstance(t));
		}
		// Returning c allows chaining, as in Wire(Add<MessagePop>(...)).MessageBox.
		return c;
	}

	public static NGUI_MenuButtonHandler Button(GameObject parent, BT type, int param = 0)
	{
		// The object name is the action plus any nonzero parameter, for example "SelectGamemode
		// 1". A parameter of 0 leaves just "SelectGamemode".
		NGUI_MenuButtonHandler b = Add<NGUI_MenuButtonHandler>(parent, type + (param != 0 ? " " + param : ""));
		b.gameObject.AddComponent<UISprite>();
		b.SelectedButtonType = type;
		b.AdditionalParam = param;
		return b;
	}

	// The active button of that action and parameter, as the player would find it on screen.
	public GameObject Find(BT type, int param = 0)
	{
		// Matching is by action and parameter, not by name. First throws when nothing matches.
		// When several match, such as the three IncKeyboardCheat buttons that all have param 0,
		// the first one found is returned.
		return Object.FindObjectsOfType(typeof(NGUI_MenuButtonHandler)).Cast<NGUI_MenuButtonHandler>()
			.First(b => b.SelectedButtonType == type && b.AdditionalParam == param).gameObject;
	}

	public void Tap(BT type, int param = 0) { Host.Tap(Find(type, param)); }

	/// <summary>
	/// Index i across these four arrays describes one mode. For example, mode 2 is
	/// "gamemodeCockpit" with 5 levels, plane type 2 and levels under "Levels/Cockpit_".
	/// </summary>
	public static readonly string[] ModeNames = { "gamemodeTraining", "gamemodeOriginal", "gamemodeCockpit", "gamemodeCockpitChaos", "gamemodeTutorial" };
	public static readonly int[] ModeLevels = { 40, 10, 5, 5, 1 };
	public static readonly int[] ModePlaneTypes = { 1, 1, 2, 2, 1 };
	static readonly string[] LevelPrefixes = { "Levels/Arcade_", "Levels/Original_", "Levels/Cockpit_", "Levels/Chaos_", "Levels/Tutorial_" };

	void Build()
	{
		Prefabs.Register();
		// Root is created inactive and only switched on once every screen and reference below is
		// set.
		Root = Child(null, "Scene", false);

		Managers = Child(Root, "Managers");
		IAS_Manager ias = Managers.AddComponent<IAS_Manager>();
		ias.BundleID = "com.example.flightgame";
		ias.AppVersion = "1.0";
		FPLocalization loc = Managers.AddComponent<FPLocalization>();
		// Five localized fonts, plus a main font and a bitmap font.
		for (int i = 0; i < 5; i++) loc.LocalizedFonts.Add(new Font { name = "Font " + i });
		loc.MainFont = new Font(); loc.BitxMapFont = new Font();
		GamemodeManager gm = Managers.AddComponent<GamemodeManager>();
		// Plane type 1 selects the arcade aircraft and plane type 2 the cockpit aircraft, matching
		// the prefixes Prefabs registers.
		for (int i = 0; i < 5; i++)
			gm.ModeInfo.Add(new GamemodeInfo { LocalizationName = ModeNames[i], TotalLevels = ModeLevels[i], PlaneType = ModePlaneTypes[i],
				AircraftPrefix = ModePlaneTypes[i] == 1 ? "Aircraft/Arcade" : "Aircraft/Cockpit", LevelPrefix = LevelPrefixes[i] });
		PlaneManager pm = Managers.AddComponent<PlaneManager>();
		for (int m = 0; m < 5; m++)
		{
			// Each of the five modes gets four planes. Their star requirements are p * 5, giving
			// 0, 5, 10 and 15.
			PlaneMode mode = new PlaneMode();
			for (int p = 0; p < 4; p++)
				mode.GetPlane.Add(new PlaneInfo { LocalizedName = "planeName" + p, IconName = "plane" + p, ReqStars = p * 5, ReqStarsModeID = -1 });
			pm.PlaneData.Add(mode);
		}
		// PlaneManager starts first: StarManager's old-save conversion equips the saved plane.
		Managers.AddComponent<StarManager>();
		Persistent persistent = Managers.AddComponent<Persistent>();
		persistent.MoreGamesURL = "https://play.google.com/store/apps/developer?id=example";
		persistent.hitSource = Managers.AddComponent<AudioSource>();
		Managers.AddComponent<EventManager>();
		Managers.AddComponent<ControlManager>();
		Managers.AddComponent<PauseGame>();
		Managers.AddComponent<GameManager>();
		GameObject cam = Child(Root, "Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 50, -100);
		// The camera's own Rigidbody has every constraint set, so physics never moves it.
		cam.AddComponent<CameraFollow>().SelfRigidbody = cam.AddComponent<Rigidbody>();
		cam.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		// SoundHandler lives on Managers but points at the main camera's Camera. Wire then fills
		// its remaining empty references.
		Managers.AddComponent<SoundHandler>().MainCamera = cam.AddComponent<Camera>();
		Wire(Managers.GetComponent<SoundHandler>());


		UI = Child(Root, "UI Root");
		persistent.NGUIRoot = UI.AddComponent<UIRoot>();
		NGUI_ScreenManager sm = UI.AddComponent<NGUI_ScreenManager>();
		// Every public GameObject field of the screen manager becomes an inactive child named
		// after the field. This is why sm.MainMenu, sm.HUD and the others exist, hidden, before
		// BuildMenus runs.
		foreach (FieldInfo f in typeof(NGUI_ScreenManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			f.SetValue(sm, Child(UI, f.Name, false));

		// The message box starts hidden. The Yes and No buttons are placed inside the question
		// box, so Find only reaches them once that box is shown.
		Wire(Add<MessagePop>(UI, "MessagePop")).MessageBox.SetActive(false);
		QuestionPop question = Wire(Add<QuestionPop>(UI, "QuestionPop"));
		question.MessageBox.SetActive(false);
		Button(question.MessageBox, BT.QuestionYes);
		Button(question.MessageBox, BT.QuestionNo);
		TutorialManager tm = Add<TutorialManager>(UI, "Tutorials");
		// There is one tutorial entry per mode, each with a label, a bottom label, their fade
		// tweens and 18 hint objects that start inactive.
		for (int m = 0; m < 5; m++)
		{
			TutorialData d = new TutorialData { TutorialLabel = Add<UILabel>(tm.gameObject, "Tutorial " + m), SuperBottomTextLabel = Add<UILabel>(tm.gameObject, "SuperBottom " + m) };
			d.TutorialTextTween = d.TutorialLabel.gameObject.AddComponent<TweenAlpha>();
			d.SuperBottomTextTween = d.SuperBottomTextLabel.gameObject.AddComponent<TweenAlpha>();
			for (int i = 0; i < 18; i++) d.TutorialSprites.Add(Child(tm.gameObject, "Hint " + m + "." + i, false));
			tm.ModeTutorialData.Add(d);
		}

		// BuildHUD finds "Tutorials" under UI by name, so the tutorial container must be created
		// first. BuildMap adds its ShowMap button to the HUD.
		BuildMenus(sm);
		BuildHUD(sm);
		BuildResults(sm);
		BuildMap(sm);
		Root.SetActive(true);
		// This registers a builder for level 1 that creates a top-level "World" object with a
		// Light.
		Application.RegisterLevel(1, () => Child(null, "World").AddComponent<Light>());
	}

	void BuildMenus(NGUI_ScreenManager sm)
	{
		Add<UILabel>(sm.LoadingIntro, "Intro").text = "Loading";
		Add<UILabel>(sm.Loading, "Loading").text = "Loading";
		Add<UILabel>(sm.StolenGame, "Stolen").text = "This copy is not genuine";
		Wire(sm.StatsBar.AddComponent<TopStatsManager>());
		Add<IAS_Handler>(sm.BottomAd, "Banner").gameObject.AddComponent<UITexture>();

		Button(sm.MainMenu, BT.GoGamemodeSelection);
		Button(sm.MainMenu, BT.GoPlaneSelection);
		Button(sm.MainMenu, BT.MoreGames);
		Button(sm.MainMenu, BT.SoundOff);
		Button(sm.MainMenu, BT.SoundOn);
		Button(sm.MainMenu, BT.ExitPrompt);
		// Three cheat buttons share the same action and parameter, so Find can only reach the
		// first of them.
		for (int i = 0; i < 3; i++) Button(sm.MainMenu, BT.IncKeyboardCheat);

		for (int m = 0; m < 5; m++)
		{
			// Each mode button carries its parameter as the mode index, along with lock, icon and
			// star-count widgets.
			NGUI_MenuButtonHandler b = Button(sm.GamemodeSelection, BT.SelectGamemode, m);
			b.GamemodeLockBG = Add<UISprite>(b.gameObject, "Lock");
			b.GamemodeIconSprite = Add<UISprite>(b.gameObject, "Icon");
			b.StarCount = Add<UILabel>(Child(b.gameObject, "Stars"), "Count");
		}
		Button(sm.GamemodeSelection, BT.GoMainMenu);

		LevelSelectionGenerator gen = Add<LevelSelectionGenerator>(sm.LevelSelection, "Levels");
		gen.ScrollView = sm.LevelSelection.AddComponent<UIScrollView>();
		// The same scrollbar is assigned to both the scroll view and the generator.
		gen.ScrollView.horizontalScrollBar = gen.ScrollBar = Add<UIScrollBar>(sm.LevelSelection, "ScrollBar");
		gen.PageCenterOnChild = gen.gameObject.AddComponent<UICenterOnChild>();
		gen.PageTemplate = Engine.NewPrefab("Page");
		gen.PageTemplate.AddComponent<UIWidget>();
		gen.LevelTemplate = Engine.NewPrefab("Level");
		gen.LevelTemplate.AddComponent<UIWidget>();
		// Wire runs before StatusIcon is read on the next lines, so the button handler receives
		// the icon Wire created.
		LevelTemplateProperties lp = Wire(gen.LevelTemplate.AddComponent<LevelTemplateProperties>());
		lp.NewLevelColor = Color.green; lp.DefaultLevelColor = Color.white;
		lp.SelfButtonHandler = gen.LevelTemplate.AddComponent<NGUI_MenuButtonHandler>();
		lp.SelfButtonHandler.SelectedButtonType = BT.SelectLevel;
		lp.SelfButtonHandler.LevelStatusIcon = lp.StatusIcon;
		lp.SelfDragScrollView = gen.LevelTemplate.AddComponent<UIDragScrollView>();
		gen.NextPageTemplate = Engine.NewPrefab("Next Page");
		gen.NextPageTemplate.AddComponent<UIWidget>();
		NextPageTemplateProperties np = gen.NextPageTemplate.AddComponent<NextPageTemplateProperties>();
		np.SelfMenuButtonHandler = gen.NextPageTemplate.AddComponent<NGUI_MenuButtonHandler>();
		np.SelfMenuButtonHandler.SelectedButtonType = BT.SwitchPage;
		// Wire does not fill script references, so the switch direction's button handler is set by
		// hand afterwards.
		np.SelfNextPageSwitchDirection = Wire(gen.NextPageTemplate.AddComponent<NextPageSwitchDirection>());
		np.SelfNextPageSwitchDirection.SelfButtonHandler = np.SelfMenuButtonHandler;
		np.SelfDragScrollView = gen.NextPageTemplate.AddComponent<UIDragScrollView>();
		gen.CheatBar = Engine.NewPrefab("Cheat Bar");
		gen.CheatBar.AddComponent<UIWidget>();
		CheatBarHandler cb = Wire(gen.CheatBar.AddComponent<CheatBarHandler>());
		cb.LockedColor = Color.gray; cb.UnlockedColor = Color.green;
		Button(sm.LevelSelection, BT.GoGamemodeSelection);

		PlaneManager pm = Managers.GetComponent<PlaneManager>();
		// Plane p's button and its four widgets are appended in order, so index p in each
		// PlaneManager list refers to the same plane.
		for (int p = 0; p < 4; p++)
		{
			GameObject b = Button(sm.PlaneSelection, BT.EquipPlane, p).gameObject;
			pm.PlaneLabels.Add(Add<UILabel>(b, "Name"));
			pm.PlaneIcons.Add(Add<UISprite>(b, "Icon"));
			pm.PlaneLockIcons.Add(Add<UISprite>(b, "Lock"));
			pm.StarReqLabels.Add(Add<UILabel>(b, "Stars"));
		}
		Button(sm.PlaneSelection, BT.GoBack);

		Wire(sm.Brief.AddComponent<SetBriefText>());
		Button(sm.Brief, BT.StartLevel);
		Button(sm.Brief, BT.GoBack);

		// Parameters 1 and 2 select the two control schemes; the example taps 1.
		Button(sm.ControlSelect, BT.SelectControls, 1);
		Button(sm.ControlSelect, BT.SelectControls, 2);
		Button(sm.Preclose, BT.QuitGame);
		Button(sm.Preclose, BT.ExitCancel);
		Button(sm.IngamePause, BT.IngameResume);
		Button(sm.IngamePause, BT.RestartLevel);
		Button(sm.IngamePause, BT.GoMainMenu);
		Button(sm.IngamePause, BT.SwitchHanded).HandedLabel = Add<UILabel>(sm.IngamePause, "Handed");
		Button(sm.IngamePause, BT.ChangeControls);
	}

	void BuildHUD(NGUI_ScreenManager sm)
	{
		GameObject hud = sm.HUD;
		Add<IngameTopText>(hud, "Top Text").gameObject.AddComponent<UILabel>();
		Joystick_NGUI joy = Add<Joystick_NGUI>(hud, "Joystick");
		joy.JoystickObject = Child(joy.gameObject, "Stick");
		UISprite stick = joy.JoystickObject.AddComponent<UISprite>();
		// The stick sprite is 180×113.
		stick.width = 180; stick.height = 113;
		joy.gameObject.AddComponent<UISprite>();
		JoystickButtonAlpha alpha = Wire(joy.gameObject.AddComponent<JoystickButtonAlpha>());
		Lever_NGUI lever = Add<Lever_NGUI>(hud, "Throttle");
		lever.LeverUIScroll = lever.gameObject.AddComponent<UIScrollBar>();
		Add<Brake_NGUI>(hud, "Brake").gameObject.AddComponent<UISprite>();
		Add<Boost_NGUI>(hud, "Boost").gameObject.AddComponent<UISprite>();
		Gear_NGUI gear = Add<Gear_NGUI>(hud, "Gear");
		gear.SelfSprite = gear.gameObject.AddComponent<UISprite>();
		Button(hud, BT.ToggleGear).SelfSprite = Add<UISprite>(hud, "Gear Toggle Sprite");
		Button(hud, BT.IngamePause);
		Button(hud, BT.NextCameraMode);
		// The handed-mode manager sits under UI, not the HUD, and switches the joystick sprite and
		// the throttle widget.
		HandedModeManager handed = Add<HandedModeManager>(UI, "Handed Mode");
		handed.TutorialContainer = UI.transform.Find("Tutorials").gameObject;
		handed.HandedSwitchingObjects.Add(joy.GetComponent<UISprite>());
		handed.HandedSwitchingObjects.Add(lever.gameObject.AddComponent<UIWidget>());
		MeshRadar radar = Add<MeshRadar>(hud, "Radar");
		radar.BlipTemplate = Engine.NewPrefab("Blip");
		radar.BlipTemplate.AddComponent<UISprite>();
		Button(hud, BT.RadarZoomIn);
		Button(hud, BT.RadarZoomOut);
	}

	/// <summary>
	/// Each island becomes a scene object under Root with a MeshRenderer and is listed in the map's
	/// Islands.
	/// </summary>
	public static readonly Vector3[] Islands = { new Vector3(300, 0, 200), new Vector3(1200, 0, 100) };

	void BuildMap(NGUI_ScreenManager sm)
	{
		MapCameraHandler map = Add<MapCameraHandler>(sm.Map, "Map");
		// The orthographic map camera sits 500 units up and is rotated 90 degrees about x, so it
		// looks straight down.
		map.SelfCamera = Add<Camera>(map.gameObject, "Map Camera");
		map.SelfCamera.orthographic = true;
		map.SelfCamera.transform.localPosition = new Vector3(0, 500, 0);
		map.SelfCamera.transform.localRotation = Quaternion.Euler(90, 0, 0);
		map.MapWaterObject = Child(sm.Map, "Water");
		map.MapWaterObject.AddComponent<MeshRenderer>();
		map.MapWaterObject.AddComponent<MeshFilter>();
		foreach (Vector3 at in Islands)
		{
			GameObject island = Child(Root, "Island");
			island.transform.position = at;
			island.AddComponent<MeshRenderer>();
			map.Islands.Add(island.transform);
		}
		MapIconManager icons = Add<MapIconManager>(sm.Map, "Icons");
		icons.SelfUITexture = icons.gameObject.AddComponent<UITexture>();
		// The icon texture is sized 1280×720.
		icons.SelfUITexture.width = 1280;
		icons.SelfUITexture.height = 720;
		icons.IconTemplate_Island = Engine.NewPrefab("Island Icon");
		icons.IconTemplate_Island.AddComponent<UISprite>();
		Add<UILabel>(icons.IconTemplate_Island, "Name");
		icons.IconTemplate_Trail = Engine.NewPrefab("Trail Icon");
		icons.IconTemplate_Trail.AddComponent<UISprite>();
		// The hide and zoom buttons live on the Map screen, while ShowMap sits on the HUD.
		foreach (BT b in new[] { BT.HideMap, BT.MapZoomIn, BT.MapZoomOut }) Button(sm.Map, b);
		Button(sm.HUD, BT.ShowMap);
	}

	void BuildResults(NGUI_ScreenManager sm)
	{
		Wire(Add<PassRewardScreen>(sm.LevelComplete, "Reward"));
		// The new-plane unlock object starts hidden.
		Wire(Add<LevelPassedWnd>(sm.LevelComplete, "New Plane")).BtnNewPlaneInlockedObj.SetActive(false);
		NGUI_MenuButtonHandler next = Button(sm.LevelComplete, BT.NextLevel);
		next.gameObject.AddComponent<Collider2D>();
		// The Next Level button's label takes its text from the localization key "btnNextLevel".
		Add<UILabel>(next.gameObject, "Label").gameObject.AddComponent<SetLanguageString>().LocalizationName = "btnNextLevel";
		Button(sm.LevelComplete, BT.RestartLevel);
		Button(sm.LevelComplete, BT.GoMainMenu);
		// The crash reason text shown on the failure screen comes from this UILabel, and the
		// example reads it.
		Add<CrashReason>(sm.LevelFailed, "Crash Reason").gameObject.AddComponent<UILabel>();
		Button(sm.LevelFailed, BT.RestartLevel);
		Button(sm.LevelFailed, BT.GoMainMenu);
	}
}
