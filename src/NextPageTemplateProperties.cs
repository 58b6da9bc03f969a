/*
 * Wires a page-turn template to its scroll view, scroll bar and centring component, and passes the
 * page number, page count and lock settings on to its NextPageSwitchDirection.
 */
using UnityEngine;

public class NextPageTemplateProperties : MonoBehaviour
{
    public NGUI_MenuButtonHandler SelfMenuButtonHandler;
    public NextPageSwitchDirection SelfNextPageSwitchDirection;
    public UIDragScrollView SelfDragScrollView;

    public void Set(int SelfPage, int TotalPages, bool IsLocked, bool IsLockedRight, UIScrollBar ScrollBar, UIScrollView ScrollView, UICenterOnChild PageCenterOnChild)
    {
        SelfDragScrollView.scrollView = ScrollView;
        // SelfPage is 1-based, since NextPageSwitchDirection subtracts 1 to index PageTransforms.
        SelfNextPageSwitchDirection.SelfPosition = SelfPage;
        SelfNextPageSwitchDirection.TotalPages = TotalPages;
        SelfNextPageSwitchDirection.ScrollBar = ScrollBar;
        SelfNextPageSwitchDirection.LockPos = IsLocked;
        SelfNextPageSwitchDirection.LockRight = IsLockedRight;
        SelfMenuButtonHandler.PageCenterOnChild = PageCenterOnChild;
        SelfMenuButtonHandler.ScrollBar = ScrollBar;
    }
}
