// Replacement for the ArabicSupport library's ArabicFixer: contextual letter forms, lam-alef ligatures and visual order for a left-to-right renderer.
using System;
using System.Text;

namespace ArabicSupport
{
	public static class ArabicFixer
	{
		// Joining type of U+0621..U+064A: U joins neither side (hamza), R joins only the letter before
		// (alef, dal, thal, ra, zain, waw, teh marbuta, alef maksura), D joins both sides, C tatweel, - left as is.
		const string Joining = "URRRRDRDRDDDDDRRRRDDDDDDDD-----CDDDDDDDRRD";
		// Presentation forms (U+FE80 on) come in joining-table order: 1, 2 or 4 forms per letter,
		// in the order isolated, final, initial, medial.
		static readonly int[] FormBase = new int[Joining.Length];

		static ArabicFixer()
		{
			int next = 0xFE80;
			for (int i = 0; i < Joining.Length; i++)
			{
				FormBase[i] = next;
				next += Joining[i] == 'U' ? 1 : Joining[i] == 'R' ? 2 : Joining[i] == 'D' ? 4 : 0;
			}
		}

		public static string Fix(string text)
		{
			return Fix(text, false, false);
		}

		public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			bool arabic = false;
			foreach (char c in text)
				arabic |= IsArabic(c);
			if (!arabic)
				return text;
			string[] lines = text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
				lines[i] = FixLine(lines[i], showTashkeel, useHinduNumbers);
			return string.Join("\n", lines);
		}

		static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
		{
			string end = line.EndsWith("\r") ? "\r" : "";
			line = line.Substring(0, line.Length - end.Length);
			StringBuilder sb = new StringBuilder();
			bool rtl = false;
			int skip = -1;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				char t = Type(line, i);
				rtl |= IsArabic(c);
				if (i == skip || (t == 'T' && !showTashkeel))
					continue;
				if (useHinduNumbers && c >= '0' && c <= '9')
					c = (char)(c - '0' + 0x0660);
				if (t != 'U' && t != 'R' && t != 'D')
				{
					sb.Append(c);
					continue;
				}
				int before = Near(line, i, -1), after = Near(line, i, 1);
				bool joinBefore = t != 'U' && (Type(line, before) == 'D' || Type(line, before) == 'C');
				int alef = c == '\u0644' && after >= 0 ? "\u0622\u0623\u0625\u0627".IndexOf(line[after]) : -1;
				if (alef >= 0)
				{
					sb.Append((char)(0xFEF5 + 2 * alef + (joinBefore ? 1 : 0)));
					skip = after;
					continue;
				}
				bool joinAfter = t == 'D' && "RDC".IndexOf(Type(line, after)) >= 0;
				sb.Append((char)(FormBase[c - 0x0621] + (joinBefore ? (joinAfter ? 3 : 1) : (joinAfter ? 2 : 0))));
			}
			return (rtl ? Visual(sb.ToString()) : sb.ToString()) + end;
		}

		// Reverses the line; runs of Latin letters and digits (with what lies between them) keep their
		// own order, tashkeel stays after its letter, and brackets outside those runs are mirrored.
		static string Visual(string s)
		{
			char[] a = s.ToCharArray();
			Array.Reverse(a);
			for (int i = 0; i < a.Length; i++)
			{
				if (Type(a[i]) == 'T')
				{
					// The reversal put marks before their letter; turn the letter and its marks back round.
					int j = i;
					while (j + 1 < a.Length && Type(a[j]) == 'T')
						j++;
					Array.Reverse(a, i, j - i + 1);
					i = j;
					continue;
				}
				if (!IsLtr(a[i]))
				{
					int m = "()[]{}<>«»".IndexOf(a[i]);
					if (m >= 0)
						a[i] = "()[]{}<>«»"[m ^ 1];
					continue;
				}
				int last = i;
				for (int k = i + 1; k < a.Length && !(IsArabic(a[k]) && !char.IsDigit(a[k])); k++)
					if (IsLtr(a[k]))
						last = k;
				Array.Reverse(a, i, last - i + 1);
				i = last;
			}
			return new string(a);
		}

		// Nearest character in the given direction that is not tashkeel, or -1.
		static int Near(string s, int i, int dir)
		{
			for (i += dir; i >= 0 && i < s.Length; i += dir)
				if (Type(s, i) != 'T')
					return i;
			return -1;
		}

		// Joining type at index i; T for tashkeel (transparent), N for anything else or out of range.
		static char Type(string s, int i)
		{
			return i < 0 ? 'N' : Type(s[i]);
		}

		static char Type(char c)
		{
			if (c >= '\u0621' && c <= '\u064A')
				return Joining[c - 0x0621];
			if ((c >= '\u0610' && c <= '\u061A') || (c >= '\u064B' && c <= '\u065F') || c == '\u0670')
				return 'T';
			return 'N';
		}

		static bool IsArabic(char c)
		{
			return (c >= '\u0600' && c <= '\u06FF') || (c >= '\u0750' && c <= '\u077F') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFC');
		}

		static bool IsLtr(char c)
		{
			return char.IsDigit(c) || (char.IsLetter(c) && !IsArabic(c));
		}
	}
}
