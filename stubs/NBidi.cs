// Stands in for the NBidi library: reorders right-to-left (Persian) text from logical
// to visual order for display. A simplified Unicode Bidirectional Algorithm with a
// right-to-left base direction, applied line by line; no letter shaping.
using System.Globalization;
using System.Text;

namespace NBidi
{
    public static class NBidi
    {
        private const string Pairs = "()[]{}<>«»";

        public static string LogicalToVisual(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = ReorderLine(lines[i]);
            }
            return string.Join("\n", lines);
        }

        // Types: 'R' right-to-left, 'L' left-to-right, 'E' digit, 'N' neutral.
        private static string ReorderLine(string s)
        {
            int n = s.Length;
            char[] t = new char[n];
            char strong = 'R';
            for (int i = 0; i < n; i++)
            {
                char c = s[i];
                bool mark = CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark;
                bool separator = i > 0 && i < n - 1 && ".,:/\u066B\u066C".IndexOf(c) >= 0
                    && char.IsDigit(s[i - 1]) && char.IsDigit(s[i + 1]);
                bool rtl = (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF')
                    || (c >= '\uFE70' && c <= '\uFEFF') || c == '\u200F';
                t[i] = mark || separator ? (i > 0 ? t[i - 1] : 'R') : char.IsDigit(c) ? 'E'
                    : rtl ? 'R' : char.IsLetter(c) ? 'L' : 'N';
                // A number after left-to-right text is part of it.
                t[i] = t[i] == 'E' && strong == 'L' ? 'L' : t[i];
                strong = t[i] == 'L' || t[i] == 'R' ? t[i] : strong;
            }
            // A neutral is left-to-right only between left-to-right text; otherwise it takes
            // the right-to-left base direction (numbers count as right-to-left for this).
            bool[] ltr = new bool[n];
            for (int i = 0; i < n; i++)
            {
                int a = i, b = i;
                while (a >= 0 && t[a] == 'N')
                {
                    a--;
                }
                while (b < n && t[b] == 'N')
                {
                    b++;
                }
                ltr[i] = t[i] == 'N' ? a >= 0 && b < n && t[a] == 'L' && t[b] == 'L' : t[i] != 'R';
            }
            // Reverse the line, keeping each left-to-right run in its own order and
            // mirroring brackets in the right-to-left parts.
            StringBuilder sb = new StringBuilder(n);
            for (int i = n - 1; i >= 0; i--)
            {
                int start = i;
                while (ltr[i] && start > 0 && ltr[start - 1])
                {
                    start--;
                }
                int k = ltr[i] ? -1 : Pairs.IndexOf(s[i]);
                sb.Append(k >= 0 ? Pairs[k ^ 1].ToString() : s.Substring(start, i - start + 1));
                i = start;
            }
            return sb.ToString();
        }
    }
}
