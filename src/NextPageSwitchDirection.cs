/*
 * Points a page-turn button left or right from the scroll bar position, sets the page its
 * NGUI_MenuButtonHandler should scroll to, and flips both arrow sprites to match. Locked buttons
 * always face the way LockRight says.
 */
using UnityEngine;

public class NextPageSwitchDirection : MonoBehaviour {

    public UIScrollBar ScrollBar;
    public UISprite TopArrow;
    public UISprite BottomArrow;
    public NGUI_MenuButtonHandler SelfButtonHandler;
    public int SelfPosition = 1;
    public int TotalPages = 2;
    public bool LockPos = false;
    public bool LockRight = false;

    bool IsRight = true;
    bool DoneFirstRun = false;
    void Update()
    {
        if (ScrollBar == null)
            return;

        if (LockPos == true)
        {
            if (LockRight == true)
                SetRight();
            else
                SetLeft();

            return;
        }

        // With SelfPosition 2 and TotalPages 4 the button turns left once the bar reaches 0.5,
        // targeting page index 1; below that it faces right and targets page index 2.
        if (ScrollBar.value >= (float)SelfPosition / (float)TotalPages)
            SetLeft();
        else
            SetRight();
    }

    void SetLeft()
    {
        // DoneFirstRun makes the very first call apply even though IsRight starts true.
        if (IsRight == false && DoneFirstRun == true)
            return;

        DoneFirstRun = true;

        IsRight = false;

        // A locked left button targets the last page, and a locked right one targets the first.
        if (LockPos == false)
            SelfButtonHandler.RequestedPageTransform = LevelSelectionGenerator.Instance.PageTransforms[SelfPosition - 1];
        else
            SelfButtonHandler.RequestedPageTransform = LevelSelectionGenerator.Instance.PageTransforms[TotalPages-1];

        TopArrow.flip = UIBasicSprite.Flip.Horizontally;
        BottomArrow.flip = UIBasicSprite.Flip.Horizontally;
    }

    void SetRight()
    {
        if (IsRight == true && DoneFirstRun == true)
            return;

        DoneFirstRun = true;

        IsRight = true;

        // Written only when facing right, so after a switch to left it keeps the last right-hand
        // value.
        SelfButtonHandler.AdditionalParam = SelfPosition + 1;

        if (LockPos == false)
            SelfButtonHandler.RequestedPageTransform = LevelSelectionGenerator.Instance.PageTransforms[(SelfPosition - 1) + 1];
        else
            SelfButtonHandler.RequestedPageTransform = LevelSelectionGenerator.Instance.PageTransforms[0];

        TopArrow.flip = UIBasicSprite.Flip.Nothing;
        BottomArrow.flip = UIBasicSprite.Flip.Nothing;
    }
}
