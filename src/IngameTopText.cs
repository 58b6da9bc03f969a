using UnityEngine;

// The in-game top line (points, time, altitude) on the UILabel it sits on.
public class IngameTopText : MonoBehaviour
{
	public static IngameTopText Instance;

	private UILabel SelfLabel;

	void Awake()
	{
		Instance = this;
		SelfLabel = GetComponent<UILabel>();
	}

	public void SetText(string text)
	{
		SelfLabel.text = text;
	}
}
