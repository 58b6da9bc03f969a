// Stand-in for Unity's TouchScreenKeyboard: Open returns a keyboard whose text and done the host sets (reached through Last).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default }

	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Last;
		public string text;
		public bool done;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return Last = new TouchScreenKeyboard { text = text };
		}
	}
}
