/*
 * Refreshes a menu button when it is enabled and forwards its clicks to the event system. On
 * enable, a gamemode button shows or hides its lock background and required-star row based on the
 * gamemode's requirements. A next-level button turns itself off past the mode's last level. On
 * click, the event runs with every referenced widget, the button sound plays, and some button
 * types then update their own label or sprite. StarsLastLoad carries the star total between
 * enables.
 */
using UnityEngine;

public class NGUI_MenuButtonHandler : MonoBehaviour
{
    public EventManager.ButtonType SelectedButtonType;
    public int AdditionalParam;
    public UIScrollBar ScrollBar;
    public UISprite LevelStatusIcon;
    public UISprite GamemodeLockBG;
    public UILabel StarCount;
    public UISprite GamemodeIconSprite;
    public UILabel HandedLabel;
    public UISprite SelfSprite;
    public UICenterOnChild PageCenterOnChild;
    public Transform RequestedPageTransform;

    /// <summary>
    /// -1 marks that no gamemode refresh has run yet, so the first OnEnable never skips it.
    /// </summary>
    int StarsLastLoad = -1;

    void OnEnable()
    {
        switch (SelectedButtonType)
        {
            case EventManager.ButtonType.SelectGamemode:
                // After a first refresh, an unchanged star total skips the rest, leaving the lock
                // and star row as they were.
                if (StarsLastLoad >= 0 && StarsLastLoad == StarManager.Instance.TotalCollectedStarCount) break;
                StarsLastLoad = StarManager.Instance.TotalCollectedStarCount;
                
                if (GamemodeLockBG != null)
                {
                    if (GamemodeManager.Instance.CheckRequirements(AdditionalParam))
                    {
                        GamemodeLockBG.enabled = false;
                    }
                    else GamemodeLockBG.enabled = true;
                }

                //get the number of stars
                if (StarCount != null && GamemodeIconSprite != null)
                {
                    if (!GamemodeManager.Instance.CheckRequirements(AdditionalParam))
                    {
                        StarCount.text = "[FFDDCC]" + FPLocalization.Instance.LocalizedNumbers(GamemodeManager.Instance.CheckStarsNeeded(AdditionalParam)) + "[-] " + FPLocalization.Instance.GetTS(GamemodeManager.Instance.GetModeStarsRequired(AdditionalParam));
                        StarCount.cachedTransform.parent.gameObject.SetActive(true);
                        // The icon's top anchor sits at 0.745 while the star row is shown and at
                        // 0.9 when it is hidden.
                        GamemodeIconSprite.topAnchor.Set(0.745f, 0f);
                    }
                    else
                    {
                        StarCount.cachedTransform.parent.gameObject.SetActive(false);
                        GamemodeIconSprite.topAnchor.Set(0.9f, 0f);
                    }
                    // Applies the changed anchor now rather than waiting for NGUI's next anchor
                    // update.
                    GamemodeIconSprite.UpdateAnchors();
                }
                break;
            case EventManager.ButtonType.NextLevel:
                // For example, level 10 of a 10-level mode gives 11 > 10, so the button is
                // disabled and shows the last-level text.
                if (GamemodeManager.Instance.CurrentLevel + 1 > GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].TotalLevels)
                {
                    collider2D.enabled = false;
                    gameObject.GetComponentInChildren<UILabel>().text = FPLocalization.Instance.GetTS("lastLevelText");
                    gameObject.GetComponentInChildren<SetLanguageString>().enabled = false;
                }
                else
                {
                    collider2D.enabled = true;
                    gameObject.GetComponentInChildren<UILabel>().text = FPLocalization.Instance.GetTS("btnNextLevel");
                    gameObject.GetComponentInChildren<SetLanguageString>().enabled = true;
                }
                break;
        }
    }

    void OnClick()
    {
        // The event runs before the switch below, so the label and sprite read the handed mode and
        // gear state after the event.
        EventManager.Instance.RunEvent(SelectedButtonType, AdditionalParam, false, this.ScrollBar, LevelStatusIcon, GamemodeLockBG, StarCount, PageCenterOnChild, RequestedPageTransform);

        SoundHandler.playClip(SoundHandler.self.clip_button, true, false, 1f);

        switch(SelectedButtonType)
        {
            case EventManager.ButtonType.SwitchHanded:
                // Handed mode 1 shows the left-hand text; any other value shows the right-hand
                // text.
                HandedLabel.text = (Persistent.Instance.HandedMode == 1) ? FPLocalization.Instance.GetTS("pauseLeftHand") : FPLocalization.Instance.GetTS("pauseRightHand");
                break;
            case EventManager.ButtonType.ToggleGear:
                SelfSprite.spriteName = (ControlManager.Instance.IsGearForward) ? "gear_forwards" : "gear_reverse";
                break;
            case EventManager.ButtonType.IncKeyboardCheat:
                gameObject.SetActive(false);
                break;
        }
    }
}
