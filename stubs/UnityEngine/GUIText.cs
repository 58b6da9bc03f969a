// Stand-in for Unity's GUIText, GUITexture, TextMesh, Font and their enums (TextAnchor, TextAlignment, FontStyle): they keep state and draw nothing.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object
	{
		public string[] fontNames = new string[0];
		public Material material;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1f, tabSize = 4f;
		public Font font;
		public Material material;
		public int fontSize;
		public FontStyle fontStyle;
		public Color color = Color.white;

		// Placed at its viewport position; the size is estimated from the text (half the font size per letter).
		public Rect GetScreenRect()
		{
			float size = fontSize > 0 ? fontSize : 16f;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, longest * size * 0.5f, lines.Length * size * lineSpacing);
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		// Unity's placement: the viewport position and scale give a rectangle that pixelInset then offsets and grows.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			return new Rect((p.x - s.x * 0.5f) * Screen.width + pixelInset.x, (p.y - s.y * 0.5f) * Screen.height + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
	}
}
