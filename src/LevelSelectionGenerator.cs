/*
 * Builds a horizontally paged grid of level buttons for the current game mode under this object.
 * OnEnable rebuilds only when the mode differs from the one last built. It shows a Loading
 * overlay, destroys the old children and waits for the frame to end. The coroutine then generates
 * the pages, removes the overlay and records the mode. Each page holds up to 15 levels in rows of
 * 5. Pages after the first anchor to the previous page's next-page strip. PageTransforms keeps the
 * built pages in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelectionGenerator : MonoBehaviour 
{
	public static LevelSelectionGenerator Instance;
	
	GameObject SelfCachedGameobject;
	
	public GameObject PageTemplate;
	public GameObject LevelTemplate;
	public GameObject NextPageTemplate;
	public GameObject CheatBar;
	
	public UIScrollView ScrollView;
	public UIScrollBar ScrollBar;
	public UICenterOnChild PageCenterOnChild;
	
	int LevelsPerPage = 15;
	int LevelsPerRow = 5;
	
	/// <summary>
	/// -1 matches no mode, so the next OnEnable rebuilds. It is set only after generation finishes.
	/// </summary>
	int CurrentLoadedMode = -1;
	public List<Transform> PageTransforms {get; private set;}
	// Use this for initialization
	void Awake () 
	{
		Instance = this;
		
		SelfCachedGameobject = gameObject;
		
		PageTransforms = new List<Transform>();
		
		
	}
	
	/// <summary>
	/// Forces a full rebuild the next time this object is enabled, even for the same mode.
	/// </summary>
	public void SetDirty()
	{
		CurrentLoadedMode = -1;
	}
	
	void OnEnable()
	{
		// Returning here keeps the existing pages and the current scroll layout untouched.
		if(GamemodeManager.Instance.CurrentGamemode == CurrentLoadedMode)
		return;
		
		NGUI_ScreenManager.Instance.AddOverlayScreen("Loading");
		
		CleanupLevels();
		
		StartCoroutine( GenerateLevelsNextFrame() );
	}
	
	void CleanupLevels()
	{
		NGUITools.DestroyChildren(SelfCachedGameobject.transform);
		PageTransforms.Clear();
	}
	
	IEnumerator GenerateLevelsNextFrame()
	{
		// Generation runs after this frame has rendered, so the Loading overlay is already on
		// screen during the blocking build.
		yield return new WaitForEndOfFrame();
		
		GenerateLevels(GamemodeManager.Instance.ModeInfo[GamemodeManager.Instance.CurrentGamemode].TotalLevels);
		
		NGUI_ScreenManager.Instance.RemoveOverlayScreen("Loading");
		
		CurrentLoadedMode = GamemodeManager.Instance.CurrentGamemode;
	}
	
	/// <summary>
	/// Example: 32 levels gives ceil(32/15) = 3 pages, and page 3 holds levels 31 and 32. With 0
	/// levels nothing is built, and the overlay is still removed.
	/// </summary>
	void GenerateLevels(int TotalLevels)
	{
		//Figure out how many pages are needed
		int PageCount = Mathf.CeilToInt((float)TotalLevels / (float)LevelsPerPage);
		
		// Holds the previous page's next-page strip, so the following page can anchor its left
		// edge to it.
		UIWidget LastPageTemplate = null;
		for (int CurPage = 1; CurPage <= PageCount; CurPage++) 
		{
			UIWidget Page = NGUITools.AddChild(SelfCachedGameobject, PageTemplate).GetComponent<UIWidget>();
			Page.gameObject.name = "Page " + CurPage;
			
			Page.SetAnchor(SelfCachedGameobject,0,0,0,0);
			Page.updateAnchors = UIRect.AnchorUpdate.OnStart;
			// With several pages, the right edge lies at CurPage × 0.85 of this object's width,
			// for example 1.7 for page 2. A single page spans to 1.
			Page.rightAnchor.Set(CurPage * ((PageCount == 1)? 1 : 0.85f),0);
			
			if(LastPageTemplate != null)
			{
				// Starts the page 10 pixels right of the previous page's next-page strip.
				Page.leftAnchor.Set(LastPageTemplate.cachedTransform,1,10);
			}
			else
			{
				// Only page 1 of a multi-page set reaches the inner block. It is inset to 0.15 to
				// 0.85 of the width. A single page keeps the left anchor that SetAnchor gave it.
				if(CurPage == 1 || CurPage == PageCount)
				{
					if(PageCount > 1)
					if(CurPage ==1)
					{
						Page.rightAnchor.Set((PageCount == 1)? 1 : 0.85f,0);
						Page.leftAnchor.Set((PageCount == 1)? 0 : 0.15f,0);
					}
				}
			}
			
			Page.ResetAndUpdateAnchors();
			
			//Make all levels
			for (int CurLevel = 1; CurLevel <= LevelsPerPage 
			    && CurLevel + (LevelsPerPage * (CurPage - 1)) <= TotalLevels; CurLevel++) 
			{
				UIWidget Level = NGUITools.AddChild(Page.gameObject, LevelTemplate).GetComponent<UIWidget>();
				Level.gameObject.name = "Level " + (CurLevel + (LevelsPerPage * (CurPage - 1)));
				Level.GetComponentInChildren<LevelTemplateProperties>().Set(CurLevel + (LevelsPerPage * (CurPage - 1)), ScrollView);
				
				Level.SetAnchor(Page.cachedGameObject,0,0,0,0);
				Level.updateAnchors = UIRect.AnchorUpdate.OnStart;
				
				// Example: CurLevel 7 gives column 2 and row 2. That is left at 0.2 with a
				// 10-pixel gap, right at 0.4, top at 0.667 minus 5 and bottom at 0.333 plus 5.
				int HorizontalPos = ((CurLevel -1) % LevelsPerRow) +1;
				int VerticalPos = Mathf.CeilToInt((float)CurLevel / (float)LevelsPerRow);
				
				if(HorizontalPos == 1)
				{
					Level.leftAnchor.Set(0,0);
				}
				else
				{
					// Inner columns get a 10-pixel gap on their left. The first column sits flush
					// with the page edge.
					Level.leftAnchor.Set((float)(HorizontalPos - 1) / (float)LevelsPerRow, 10);
				}
					
				Level.rightAnchor.Set((float)HorizontalPos / (float)LevelsPerRow, 0);
				
				if(VerticalPos == 1)
				{
					Level.topAnchor.Set(1,0);
				}
				else
				{
					// Rows split the page height into LevelsPerPage/LevelsPerRow bands, here
					// thirds. Inner edges are inset by 5 pixels.
					Level.topAnchor.Set(1-(VerticalPos-1)/((float)LevelsPerPage/(float)LevelsPerRow), -5);
				}
				
				Level.bottomAnchor.Set(1-VerticalPos/((float)LevelsPerPage/(float)LevelsPerRow), 5);
				Level.ResetAndUpdateAnchors();
			}
			
			if(CurPage < PageCount)
			{
				// Every page except the last gets a next-page strip 10 to 150 pixels past its
				// right edge, at full page height.
				UIWidget NextPage = NGUITools.AddChild(Page.gameObject, NextPageTemplate).GetComponent<UIWidget>();
				NextPage.gameObject.name = "Next Page " + CurPage;
				
				NextPage.GetComponentInChildren<NextPageTemplateProperties>().Set(CurPage, PageCount, false, false, ScrollBar, ScrollView, PageCenterOnChild	);
				
				NextPage.SetAnchor(SelfCachedGameobject,0,0,0,0);
				NextPage.updateAnchors = UIRect.AnchorUpdate.OnStart;
				
				NextPage.leftAnchor.Set(Page.cachedTransform,1,10);
				NextPage.rightAnchor.Set(Page.cachedTransform,1,150);
				NextPage.topAnchor.Set(Page.cachedTransform,1,0);
				NextPage.bottomAnchor.Set(Page.cachedTransform,0,0);
				
				NextPage.ResetAndUpdateAnchors();
				LastPageTemplate = NextPage;
			}
			
			// Only with more than one page, the first page gets an extra widget 10 to 150 pixels
			// left of it and the last page one to its right. The fourth Set argument is true only
			// on the last page.
			if(CurPage == 1 || CurPage == PageCount)
			if(PageCount>1)
			{
				UIWidget NextPage = NGUITools.AddChild(Page.gameObject, NextPageTemplate).GetComponent<UIWidget>();
				NextPage.gameObject.name = "Edge Page " + CurPage;
				
				NextPage.GetComponentInChildren<NextPageTemplateProperties>().
					Set(CurPage, PageCount, true, CurPage == 1? false : true, ScrollBar, ScrollView, PageCenterOnChild);
				
				NextPage.SetAnchor(SelfCachedGameobject,0,0,0,0);
				NextPage.updateAnchors = UIRect.AnchorUpdate.OnStart;
				
				if(CurPage == 1)
				{
					NextPage.leftAnchor.Set(Page.cachedTransform,0,-150);
					NextPage.rightAnchor.Set(Page.cachedTransform,0,-10);
				}
				else
				{
					NextPage.leftAnchor.Set(Page.cachedTransform,1,10);
					NextPage.rightAnchor.Set(Page.cachedTransform,1,150);
				}
				
				NextPage.topAnchor.Set(Page.cachedTransform,1,0);
				NextPage.bottomAnchor.Set(Page.cachedTransform,0,0);
				
				NextPage.ResetAndUpdateAnchors();
				
			}
			
			// The cheat bar covers the bottom third of the last page, at full width, and its name
			// carries the mode number.
			if(CurPage == PageCount)
			{
				UIWidget NewCheatBar = NGUITools.AddChild(Page.gameObject, CheatBar).GetComponent<UIWidget>();
				NewCheatBar.gameObject.name = "Cheat Bar Mode " + GamemodeManager.Instance.CurrentGamemode;
				
				NewCheatBar.SetAnchor(SelfCachedGameobject,0,0,0,0);
				NewCheatBar.updateAnchors = UIRect.AnchorUpdate.OnStart;
				
				NewCheatBar.bottomAnchor.Set(Page.cachedTransform,0,0);
				NewCheatBar.topAnchor.Set(Page.cachedTransform,0.33333f,-5);
				NewCheatBar.leftAnchor.Set(Page.cachedTransform,0,0);
				NewCheatBar.rightAnchor.Set(Page.cachedTransform,1,0);
				
				NewCheatBar.ResetAndUpdateAnchors();
			}
			
			// Pages are added in build order, so index 0 is page 1.
			PageTransforms.Add(Page.cachedTransform);
		}
	}

}
