// Stand-in for NGUI's panels and scrolling (UIPanel, UIRoot, UIScrollView, UIScrollBar, UIDragScrollView, UICenterOnChild): they keep their state; nothing is clipped or scrolled on screen.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIRoot : MonoBehaviour
{
	// The real root rescales itself to the screen; the stand-in draws nothing, so there is nothing to scale.
	public void UpdateScale() { }
}

public class UIScrollBar : MonoBehaviour
{
	float mValue;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

// Centring on a child scrolls its scroll view: the children count as evenly spaced pages, so child i of n puts the scroll bar at i/(n-1).
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		centeredObject = target.gameObject;
		Transform t = transform;
		int index = -1, count = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform c = t.GetChild(i);
			if (!c.gameObject.activeSelf) continue;
			if (c == target) index = count;
			++count;
		}
		UIScrollView sv = null;
		for (Transform p = t; p != null && sv == null; p = p.parent) sv = p.GetComponent<UIScrollView>();
		if (index >= 0 && sv != null && sv.horizontalScrollBar != null)
			sv.horizontalScrollBar.value = (count > 1) ? (float)index / (count - 1) : 0f;
	}
}
