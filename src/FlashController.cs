/*
 * On each enable, colors LevelLabel and LevelBorderSprite with DefaultLevelColor once the first
 * level of save slot 0 has any stars, and with NewLevelColor otherwise.
 */
using UnityEngine;

public class FlashController : MonoBehaviour {

	public UILabel          LevelLabel;
	public UISprite    LevelBorderSprite;
	
	public Color  NewLevelColor;
	public Color  DefaultLevelColor;
	
	public void OnEnable() {
		if(StarManager.Instance.SaveData[0].LevelData[0].LevelStarRating > 0) {
			LevelLabel.color = DefaultLevelColor;
			LevelBorderSprite.color = DefaultLevelColor;
			return;
		}
		
		LevelLabel.color = NewLevelColor;
		LevelBorderSprite.color = NewLevelColor;
		
	}
}
