/*
 * Sets up one level button from saved star ratings for the current game mode. It picks the icon
 * and colours, shows the localized level number and wires the button and drag-scrolling.
 */
using UnityEngine;

public class LevelTemplateProperties : MonoBehaviour {
	public UISprite StatusIcon;
	public UILabel LevelLabel;
	
	public UISprite LevelBorderSprite;
	public Color NewLevelColor;
	public Color DefaultLevelColor;
	
	public NGUI_MenuButtonHandler SelfButtonHandler;
	public UIDragScrollView SelfDragScrollView;
	
	public void Set(int LevelNumber, UIScrollView ScrollView)
	{
		// LevelData is zero-based while level numbers start at 1, so index LevelNumber-2 is the
		// previous level. Level 1 treats its predecessor as rated 1, so it is never locked.
		int LastLevelStarRating = LevelNumber>1? StarManager.Instance.SaveData[GamemodeManager.Instance.CurrentGamemode].LevelData[LevelNumber-2].LevelStarRating : 1;
		int LevelStarRating = StarManager.Instance.SaveData[GamemodeManager.Instance.CurrentGamemode].LevelData[LevelNumber-1].LevelStarRating;
		
		switch(LevelStarRating)
		{
		case 0:
		{
			// An unrated level is locked only if the previous one is also unrated. Otherwise it is
			// the next playable level and uses NewLevelColor without an icon.
			if(LastLevelStarRating == 0)
			{
				StatusIcon.spriteName = "lock";
				StatusIcon.enabled = true;
				
				LevelLabel.color = DefaultLevelColor;
				LevelBorderSprite.color = DefaultLevelColor;
			}
			else
			{
				StatusIcon.enabled = false;
				LevelLabel.color = NewLevelColor;
				LevelBorderSprite.color = NewLevelColor;
			}
			
		}break;
		case 1:
		{
			StatusIcon.enabled = true;
			StatusIcon.spriteName = "tex_badge_one";
			LevelLabel.color = DefaultLevelColor;
			LevelBorderSprite.color = DefaultLevelColor;
			
		}break;
		case 2:
		{
			StatusIcon.enabled = true;
			StatusIcon.spriteName = "tex_badge_two";
			LevelLabel.color = DefaultLevelColor;
			LevelBorderSprite.color = DefaultLevelColor;
			
		}break;
		case 3:
		{
			StatusIcon.enabled = true;
			StatusIcon.spriteName = "tex_badge_full";
			LevelLabel.color = DefaultLevelColor;
			LevelBorderSprite.color = DefaultLevelColor;
			
		}break;
		}
		
		LevelLabel.text = FPLocalization.Instance.LocalizedNumbers(LevelNumber);
		
		// The button handler receives the level number, and dragging on the button scrolls the
		// shared page view.
		SelfButtonHandler.AdditionalParam = LevelNumber;
		SelfDragScrollView.scrollView = ScrollView;
	}
}
