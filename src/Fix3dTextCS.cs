using ArabicSupport;
using UnityEngine;

public class Fix3dTextCS : MonoBehaviour
{
	public string text;

	public bool tashkeel = true;

	public bool hinduNumbers = true;
	private void Start()
	{
		TextMesh component = gameObject.GetComponent<TextMesh>();
		// Runs once in Start, so later edits to text or the flags are not reapplied.
		component.text = ArabicFixer.Fix(this.text, this.tashkeel, this.hinduNumbers);
	}

	private void Update()
	{
	}
}
