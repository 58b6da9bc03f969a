using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class HandedTests : GameTest
{
	[Fact]
	public void SwitchHandedButtonSavesModeRelabelsAndMirrorsTheHud()
	{
		Start();
		// The joystick sits on the left; a tutorial hint joins the switching widgets; a HUD part is placed for the hand.
		UIWidget joystick = NGUI_ScreenManager.Instance.HUD.transform.Find("Joystick").GetComponent<UISprite>();
		joystick.leftAnchor.relative = 0.1f;
		joystick.rightAnchor.relative = 0.3f;
		UIWidget hint = HandedModeManager.Instance.TutorialContainer.GetComponentInChildren<UILabel>();
		HandedModeManager.Instance.HandedSwitchingObjects.Add(hint);
		GameObject side = Scene.Child(NGUI_ScreenManager.Instance.HUD, "Hand Side");
		side.transform.localPosition = new Vector3(0.8f, 0, 0);
		side.AddComponent<SetHandedEnable>();

		EnterLevel();
		Assert.Equal(0.2f, side.transform.localPosition.x, 4);

		Scene.Tap(BT.IngamePause);
		hint.gameObject.SetActive(false);
		Scene.Tap(BT.SwitchHanded);
		Assert.Equal(2, Persistent.Instance.HandedMode);
		Assert.Equal(2, PlayerPrefs.GetInt("handed"));
		Assert.Equal("Right Handed", Scene.Find(BT.SwitchHanded).GetComponent<NGUI_MenuButtonHandler>().HandedLabel.text);
		Assert.Equal(-1f, hint.transform.localScale.x);
		Assert.False(hint.gameObject.activeSelf);
		Assert.Equal(0.7f, joystick.leftAnchor.relative, 4);
		Assert.Equal(0.9f, joystick.rightAnchor.relative, 4);
		Assert.Equal(1f, joystick.transform.localScale.x);

		// The HUD shown again by a restart takes the new hand.
		Scene.Tap(BT.RestartLevel);
		Host.Frames(5);
		Assert.Equal(0.8f, side.transform.localPosition.x, 4);

		// Switched back during a cockpit level, while the arcade HUD is hidden: the next arcade level shows the joystick and throttle.
		Scene.Tap(BT.IngamePause);
		Scene.Tap(BT.GoMainMenu);
		EnterLevel(2);
		Host.Tap(CockpitManager.Instance.Cockpit.transform.Find("Button_Pause").gameObject);
		Scene.Tap(BT.SwitchHanded);
		Assert.Equal(1, PlayerPrefs.GetInt("handed"));
		Assert.Equal("Left Handed", Scene.Find(BT.SwitchHanded).GetComponent<NGUI_MenuButtonHandler>().HandedLabel.text);
		Assert.Equal(1f, hint.transform.localScale.x);
		Assert.Equal(0.1f, joystick.leftAnchor.relative, 4);
		Assert.Equal(0.3f, joystick.rightAnchor.relative, 4);
		Scene.Tap(BT.GoMainMenu);
		EnterLevel();
		Assert.True(Joystick_NGUI.Instance.gameObject.activeInHierarchy && Lever_NGUI.Instance.gameObject.activeInHierarchy);
		Assert.False(hint.gameObject.activeSelf);
	}

	[Fact]
	public void SavedHandIsReadAtStart()
	{
		Start();
		PlayerPrefs.SetInt("handed", 2);
		Start();
		Assert.Equal(2, Persistent.Instance.HandedMode);
	}
}
