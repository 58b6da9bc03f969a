using UnityEngine;

// Shows why the level failed on the UILabel it sits on (the level-failed screen).
public class CrashReason : MonoBehaviour
{
	public static CrashReason Instance;

	private UILabel SelfLabel;

	void Awake()
	{
		Instance = this;
		SelfLabel = GetComponent<UILabel>();
	}

	public void SetCrashReason(string reason)
	{
		SelfLabel.text = reason;
	}
}
