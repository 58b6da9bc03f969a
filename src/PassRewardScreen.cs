/*
 * Fills the level-complete panel with a coloured comment and up to three filled stars.
 */
using UnityEngine;

public class PassRewardScreen : MonoBehaviour
{
    public static PassRewardScreen Instance;

    public UILabel WinLabel;
    public UISprite WinStar1;
    public UISprite WinStar2;
    public UISprite WinStar3;

    void Awake()
    {
        Instance = this;
    }

    public void SetReward(int StarVal, string WinComment)
    {
        WinLabel.text = "[00FF00]" + WinComment + "[-]";
        // StarVal 2 fills the first two stars; 0 or less leaves all three empty.
        WinStar1.spriteName = (StarVal >= 1) ? "star" : "star_empty";
        WinStar2.spriteName = (StarVal >= 2) ? "star" : "star_empty";
        WinStar3.spriteName = (StarVal >= 3) ? "star" : "star_empty";
    }
}
