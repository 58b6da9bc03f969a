/*
 * These tests check the paged level-selection screen. Levels are grouped into pages of up to 15,
 * each with badges by rating, a lock past the next new level, next-page and edge buttons, and a
 * cheat bar. Open taps through to a mode's selection and waits two frames for the pages to build.
 * Level finds a level's template on its page.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class LevelSelectionTests : GameTest
{
	void Open(int mode)
	{
		Scene.Tap(BT.GoGamemodeSelection);
		Scene.Tap(BT.SelectGamemode, mode);
		Host.Frames(2);
	}

	static LevelTemplateProperties Level(int n)
	{
		// Level numbers start at 1; level 16 gives (16 - 1) / 15 = 1, the second page.
		return LevelSelectionGenerator.Instance.PageTransforms[(n - 1) / 15].Find("Level " + n).GetComponent<LevelTemplateProperties>();
	}

	[Fact]
	public void PagesShowBadgesLocksAndNewLevel()
	{
		Scene s = Start();
		// Levels 0 to 2 get 1, 2 and 3 stars, which show as levels 1 to 3 with one, two and full
		// badges.
		for (int i = 0; i < 3; i++) StarManager.Instance.UpdateStarRating(0, i, i + 1);
		Open(0);
		Assert.Equal(new[] { "Page 1", "Page 2", "Page 3" }, LevelSelectionGenerator.Instance.PageTransforms.Select(p => p.name));
		// Mode 0's 40 levels split into pages of 15, 15 and 10.
		Assert.Equal(new[] { 15, 15, 10 }, LevelSelectionGenerator.Instance.PageTransforms.Select(p => p.GetComponentsInChildren<LevelTemplateProperties>().Length));
		Assert.Equal("16", Level(16).LevelLabel.text);
		Assert.Equal(new[] { "tex_badge_one", "tex_badge_two", "tex_badge_full" }, new[] { 1, 2, 3 }.Select(n => Level(n).StatusIcon.spriteName));
		Assert.False(Level(4).StatusIcon.enabled);
		Assert.Equal(Color.green, Level(4).LevelLabel.color);
		Assert.True(Level(5).StatusIcon.enabled);
		Assert.Equal("lock", Level(5).StatusIcon.spriteName);
		Assert.Equal(Color.white, Level(5).LevelBorderSprite.color);

		// Level 5 is locked, so the tap leaves the screen on level selection. Level 4 is the next
		// new level and opens the brief.
		s.Tap(BT.SelectLevel, 5);
		Assert.True(NGUI_ScreenManager.Instance.IsNowLevelSelection());
		s.Tap(BT.SelectLevel, 4);
		Assert.True(NGUI_ScreenManager.Instance.IsNowBrief());
		Assert.Equal(4, GamemodeManager.Instance.CurrentLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PagesRebuildOnlyForNewModeOrRisingRating()
	{
		Start();
		Open(0);
		Transform page = LevelSelectionGenerator.Instance.PageTransforms[0];
		// Reopening with nothing changed keeps the same page object, so the pages were not
		// rebuilt.
		Open(0);
		Assert.Same(page, LevelSelectionGenerator.Instance.PageTransforms[0]);
		// Raising the rating makes the next Open rebuild and show the new badge.
		StarManager.Instance.UpdateStarRating(0, 0, 2);
		Open(0);
		Assert.Equal("tex_badge_two", Level(1).StatusIcon.spriteName);
		// Mode 2 has five levels, so there is one page, with no next-page button and with that
		// mode's cheat bar.
		Open(2);
		Transform only = Assert.Single(LevelSelectionGenerator.Instance.PageTransforms);
		Assert.Equal(5, only.GetComponentsInChildren<LevelTemplateProperties>().Length);
		Assert.Empty(only.GetComponentsInChildren<NextPageTemplateProperties>());
		Assert.NotNull(only.Find("Cheat Bar Mode 2"));
	}

	[Fact]
	public void NextAndEdgePageButtonsTurnThePages()
	{
		Start();
		Open(0);
		var pages = LevelSelectionGenerator.Instance.PageTransforms;
		NGUI_MenuButtonHandler next1 = pages[0].Find("Next Page 1").GetComponent<NGUI_MenuButtonHandler>();
		NGUI_MenuButtonHandler next2 = pages[1].Find("Next Page 2").GetComponent<NGUI_MenuButtonHandler>();
		// The first next button targets page 2 (AdditionalParam 2), and each edge button wraps
		// from an end page to the opposite end.
		Assert.Equal(2, next1.AdditionalParam);
		Assert.Same(pages[1], next1.RequestedPageTransform);
		Assert.Same(pages[2], pages[0].Find("Edge Page 1").GetComponent<NGUI_MenuButtonHandler>().RequestedPageTransform);
		Assert.Same(pages[0], pages[2].Find("Edge Page 3").GetComponent<NGUI_MenuButtonHandler>().RequestedPageTransform);
		Assert.Null(pages[2].Find("Next Page 3"));

		Host.Tap(next1.gameObject);
		Assert.Same(pages[1].gameObject, LevelSelectionGenerator.Instance.PageCenterOnChild.centeredObject);
		// With three pages, centering the middle one puts the scroll bar at 0.5.
		Assert.Equal(0.5f, LevelSelectionGenerator.Instance.ScrollBar.value);
		Host.Frames(1);
		// One frame later, page 1's next button points back to the first page and its arrow flips.
		// Page 2's button points on to page 3 with its arrow unflipped.
		Assert.Same(pages[0], next1.RequestedPageTransform);
		Assert.Equal(UIBasicSprite.Flip.Horizontally, next1.GetComponent<NextPageSwitchDirection>().TopArrow.flip);
		Assert.Same(pages[2], next2.RequestedPageTransform);
		Assert.Equal(UIBasicSprite.Flip.Nothing, next2.GetComponent<NextPageSwitchDirection>().BottomArrow.flip);
	}

	[Fact]
	public void FlashShowsNewColourUntilFirstLevelHasStars()
	{
		Start();
		FlashController flash = Scene.Wire(Scene.Child(Scene.UI, "Flash", false).AddComponent<FlashController>());
		flash.NewLevelColor = Color.green;
		flash.DefaultLevelColor = Color.white;
		// A rating in mode 1 still leaves the label in the new-level colour. Only after mode 0's
		// first level is rated does it turn to the default colour.
		StarManager.Instance.UpdateStarRating(1, 0, 3);
		flash.gameObject.SetActive(true);
		Assert.Equal(Color.green, flash.LevelLabel.color);
		flash.gameObject.SetActive(false);
		StarManager.Instance.UpdateStarRating(0, 0, 1);
		flash.gameObject.SetActive(true);
		Assert.Equal(Color.white, flash.LevelLabel.color);
		Assert.Equal(Color.white, flash.LevelBorderSprite.color);
	}
}
