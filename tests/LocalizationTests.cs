using System;
using ArabicSupport;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class LocalizationTests : GameTest
{
	internal const string Salam = "سلام";

	// No values-ar folder ships: the tests register one where Resources looks for it, made of the default file with
	// Arabic-Indic digits, Arabic in one crash reason and the mode 0 level descriptions, and the keys the rules name.
	internal static void RegisterArabic()
	{
		string xml = ((TextAsset)Resources.Load("Localization/values/strings", typeof(TextAsset))).text;
		for (int d = 0; d < 10; d++) xml = xml.Replace("<item>" + d + "</item>", "<item>" + (char)(0x660 + d) + "</item>");
		xml = xml.Replace("You crashed.", Salam).Replace("Fly through the loops and land on the island before time runs out.", Salam + " 12")
			.Replace("</resources>", "<string name=\"arTest\">" + Salam + "</string><string name=\"toastRate\">" + Salam + "</string></resources>");
		Resources.Register("Localization/values-ar/strings", new TextAsset(xml));
	}

	// An inactive object with its text component and the setter, set up, then activated (Awake, OnEnable).
	static T Make<T, S>(Action<S> set) where T : Component where S : Component
	{
		GameObject g = Scene.Child(null, typeof(S).Name, false);
		T text = g.AddComponent<T>();
		set(g.AddComponent<S>());
		g.SetActive(true);
		return text;
	}

	[Theory]
	[InlineData(SystemLanguage.English, "10", 0, "Helvetica Neue LT Com")]
	[InlineData(SystemLanguage.Turkish, "10", 1, "Helvetica Neue LT Com")]
	[InlineData(SystemLanguage.Arabic, "١٠", 2, "Traditional Arabic")]
	public void MenuShowsStringsDigitsAndFontOfDeviceLanguage(SystemLanguage language, string ten, int fontId, string firstFont)
	{
		RegisterArabic();
		Start(language: language);
		Scene.Tap(BT.GoGamemodeSelection);
		Host.Frames(2);
		Assert.Equal("[FFDDCC]" + ten + "[-] Original", Scene.Find(BT.SelectGamemode, 1).GetComponent<NGUI_MenuButtonHandler>().StarCount.text);
		FPLocalization loc = FPLocalization.Instance;
		Assert.Equal("Font " + fontId, loc.GetFont().name);
		Assert.Equal(firstFont, loc.MainFont.fontNames[0]);

		GameObject g = Scene.Child(null, "Label", false);
		g.AddComponent<UILabel>(); g.AddComponent<GUIText>(); g.AddComponent<TextMesh>(); g.AddComponent<Renderer>();
		SetFontAwake f = g.AddComponent<SetFontAwake>();
		f.IsGUIText = f.IsMeshText = true;
		g.AddComponent<SingleLineIfLanguage>();
		g.SetActive(true);
		Assert.Same(loc.GetFont(), g.GetComponent<GUIText>().font);
		Assert.Same(fontId == 0 ? null : loc.GetFont(), g.GetComponent<TextMesh>().font);
		Assert.Equal(language == SystemLanguage.Arabic ? 1 : 0, g.GetComponent<UILabel>().maxLineCount);
	}

	[Fact]
	public void ArabicIsReshapedButToastRateAndLevelDescriptionsStayAsWritten()
	{
		RegisterArabic();
		Start(language: SystemLanguage.Arabic);
		FPLocalization loc = FPLocalization.Instance;
		Assert.NotEqual(Salam, ArabicFixer.Fix(Salam));
		Assert.Equal(ArabicFixer.Fix(Salam, true, true), loc.GetTS("arTest"));
		Assert.Equal(Salam, loc.GetTS("toastRate"));
		Assert.Equal(ArabicFixer.Fix(Salam), loc.GetAS("crashReasons", 0));
		Assert.Equal(Salam + " 12", loc.GetAS("levelDescription_mode0", 0));
	}

	[Fact]
	public void MissingKeysShowQuestionMarkAndLeaveLabels()
	{
		Start();
		FPLocalization loc = FPLocalization.Instance;
		Assert.Equal("?", loc.GetTS("noSuchKey"));
		Assert.Equal("?", loc.GetAS("noSuchArray", 0));
		Assert.Equal("?", loc.GetAS("numbers", 10));
		UILabel label = Make<UILabel, SetLanguageString>(s => s.LocalizationName = "noSuchKey");
		label.text = "old";
		Host.Frames(1);
		Assert.Equal("old", label.text);
	}

	[Fact]
	public void StringSettersFillLabelsMeshesAndGUITexts()
	{
		RegisterArabic();
		Start(language: SystemLanguage.Arabic);
		PlayerPrefs.SetInt("controls_2", -1);
		UILabel label = Make<UILabel, SetLanguageString>(s => { s.LocalizationName = "btnNextLevel"; s.forceUpper = true; s.GlobalPrepend = "1 "; s.GlobalAppend = " 2"; });
		TextMesh hand = Make<TextMesh, SetLanguageString>(s => s.isMesh = s.custom1 = true);
		GUIText reason = Make<GUIText, SetLanguageArrayString>(s => { s.LocalizationName = "crashReasons"; s.ArrayKey = 1; });
		TextMesh digits = Make<TextMesh, SetLanguageArrayString>(s => { s.LocalizationName = "numbers"; s.ArrayKey = 305; s.isMesh = s.isNumber = true; });
		digits.text = "#";
		GUIText title = Make<GUIText, SetNewControlTitle>(s => { });
		Host.Frames(1);
		Assert.Equal("١ NEXT LEVEL ٢", label.text);
		Assert.Equal("Left Handed", hand.text);
		Assert.Equal("You landed too hard.", reason.text);
		Assert.Equal("#٣٠٥", digits.text);
		Assert.Equal("Choose a control method", title.text);
	}

	[Fact]
	public void ArabicTextSettersReshapeWithTheirOptions()
	{
		Start();
		const string raw = "سَلام 12";
		TextMesh mesh = Make<TextMesh, Fix3dTextCS>(s => { s.text = raw; s.tashkeel = s.hinduNumbers = false; });
		GUIText gui = Make<GUIText, FixGUITextCS>(s => s.text = raw);
		GUIText example = Make<GUIText, SetArabicTextExample>(s => { s.text = raw; s.tash = false; });
		Host.Frames(1);
		Assert.Equal(ArabicFixer.Fix(raw, false, false), mesh.text);
		Assert.Equal(ArabicFixer.Fix(raw, true, true), gui.text);
		Assert.NotEqual(mesh.text, gui.text);
		Assert.Equal(gui.text, example.text);
	}
}
