// Stand-in for the ArabicSupport text fixer: puts right-to-left text in visual order; letters are not shaped.
using System.Globalization;
using System.Linq;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str)
        {
            var elements = new string[new StringInfo(str).LengthInTextElements];
            TextElementEnumerator e = StringInfo.GetTextElementEnumerator(str);
            for (int i = 0; e.MoveNext(); i++) elements[i] = e.GetTextElement();
            return string.Concat(elements.Reverse());
        }
    }
}
