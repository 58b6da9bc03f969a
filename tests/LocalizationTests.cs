/*
 * These tests check that text follows the device language: menu strings, digits, fonts, and Arabic
 * text reshaped with ArabicFixer. Start picks the language. Make builds each setter component
 * inactive with its text component, sets its fields, and then activates it so the setter runs with
 * them. Missing keys and out-of-range array indexes give "?".
 */
using System;
using ArabicSupport;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class LocalizationTests : GameTest
{
	// An inactive object with its text component and the setter, set up, then activated (Awake, OnEnable).
	static T Make<T, S>(Action<S> set) where T : Component where S : Component
	{
		// The object starts inactive so that Awake and OnEnable run only after set has filled in
		// the setter's fields.
		GameObject g = Scene.Child(null, typeof(S).Name, false);
		T text = g.AddComponent<T>();
		set(g.AddComponent<S>());
		g.SetActive(true);
		return text;
	}

	/// <summary>
	/// Each row gives the language, its form of 10, the Original mode name, the expected font
	/// number, and the main font's first name. Arabic shows Arabic-Indic digits and a reshaped
	/// name.
	/// </summary>
	[Theory]
	[InlineData(SystemLanguage.English, "10", "Original", 0, "Helvetica Neue LT Com")]
	[InlineData(SystemLanguage.Turkish, "10", "Original", 1, "Helvetica Neue LT Com")]
	[InlineData(SystemLanguage.Arabic, "١٠", "الأصلي", 2, "Traditional Arabic")]
	public void MenuShowsStringsDigitsAndFontOfDeviceLanguage(SystemLanguage language, string ten, string original, int fontId, string firstFont)
	{
		Start(language: language);
		Scene.Tap(BT.GoGamemodeSelection);
		Host.Frames(2);
		Assert.Equal("[FFDDCC]" + ten + "[-] " + ArabicFixer.Fix(original, true, true), Scene.Find(BT.SelectGamemode, 1).GetComponent<NGUI_MenuButtonHandler>().StarCount.text);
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
		// With font 0, the TextMesh font stays null. For the other languages it receives the
		// language's font.
		Assert.Same(fontId == 0 ? null : loc.GetFont(), g.GetComponent<TextMesh>().font);
		// SingleLineIfLanguage limits the label to one line only for Arabic.
		Assert.Equal(language == SystemLanguage.Arabic ? 1 : 0, g.GetComponent<UILabel>().maxLineCount);
	}

	[Fact]
	public void ShippedArabicIsReshapedButLevelDescriptionsStayAsWritten()
	{
		Start(language: SystemLanguage.Arabic);
		FPLocalization loc = FPLocalization.Instance;
		// This first checks that reshaping changes the string, so the equalities below really show
		// reshaping.
		Assert.NotEqual("نفد الوقود!", ArabicFixer.Fix("نفد الوقود!", true, true));
		// GetTS matches Fix with both options on, GetAS matches Fix with its defaults, and level
		// descriptions come back unchanged.
		Assert.Equal(ArabicFixer.Fix("نفد الوقود!", true, true), loc.GetTS("outOfFuel"));
		Assert.Equal(ArabicFixer.Fix("لقد تحطمت."), loc.GetAS("crashReasons", 0));
		Assert.Equal(ArabicFixer.Fix("المرحلة ١٢"), loc.GetAS("levelTitles_mode0", 11));
		Assert.Equal("طر عبر الحلقات واهبط على الجزيرة قبل أن ينتهي الوقت.", loc.GetAS("levelDescription_mode0", 0));
	}

	[Fact]
	public void MissingKeysShowQuestionMarkAndLeaveLabels()
	{
		Start();
		FPLocalization loc = FPLocalization.Instance;
		Assert.Equal("?", loc.GetTS("noSuchKey"));
		Assert.Equal("?", loc.GetAS("noSuchArray", 0));
		// The index is past the end of the numbers array, so the result is "?" as for a missing
		// key.
		Assert.Equal("?", loc.GetAS("numbers", 10));
		UILabel label = Make<UILabel, SetLanguageString>(s => s.LocalizationName = "noSuchKey");
		label.text = "old";
		Host.Frames(1);
		// The "?" from a missing key is not written over the label's existing text.
		Assert.Equal("old", label.text);
	}

	[Fact]
	public void StringSettersFillLabelsMeshesAndGUITexts()
	{
		Start(language: SystemLanguage.Arabic);
		PlayerPrefs.SetInt("controls_2", -1);
		// The prepend and append text also get Arabic digits: "1 " and " 2" show as "١ " and " ٢".
		UILabel label = Make<UILabel, SetLanguageString>(s => { s.LocalizationName = "btnNextLevel"; s.forceUpper = true; s.GlobalPrepend = "1 "; s.GlobalAppend = " 2"; });
		TextMesh hand = Make<TextMesh, SetLanguageString>(s => s.isMesh = s.custom1 = true);
		GUIText reason = Make<GUIText, SetLanguageArrayString>(s => { s.LocalizationName = "crashReasons"; s.ArrayKey = 1; });
		TextMesh digits = Make<TextMesh, SetLanguageArrayString>(s => { s.LocalizationName = "numbers"; s.ArrayKey = 305; s.isMesh = s.isNumber = true; });
		// The digit string for 305 is added after the text already in the mesh, so "#" remains at
		// the front.
		digits.text = "#";
		GUIText title = Make<GUIText, SetNewControlTitle>(s => { });
		Host.Frames(1);
		Assert.Equal("١ " + ArabicFixer.Fix("المرحلة التالية", true, true) + " ٢", label.text);
		Assert.Equal(ArabicFixer.Fix("اليد اليسرى", true, true), hand.text);
		Assert.Equal(ArabicFixer.Fix("هبطت بقوة شديدة."), reason.text);
		Assert.Equal("#٣٠٥", digits.text);
		Assert.Equal(ArabicFixer.Fix("اختر طريقة تحكم", true, true), title.text);
	}

	[Fact]
	public void ArabicTextSettersReshapeWithTheirOptions()
	{
		Start();
		const string raw = "سَلام 12";
		// Turning off diacritics and Hindu digits changes the result from the GUIText default,
		// which uses both on; the NotEqual below checks this.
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
