/*
 * Extracts readable text from an RTF string in a single character scan. Braces track group depth,
 * and skipDepth marks the outermost group being dropped; text is appended only while depth is
 * below it. Control words, escapes and hex characters are parsed in place, and the loop index
 * jumps past them.
 */
using System.Text;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Reads the plain text out of RTF: control words and the font, colour, style and other
    /// destination groups are dropped, \par and \line become line breaks and \'hh the character of
    /// the code page.
    /// </summary>
    public static class RichTextStripper
    {
        private static readonly string[] skippedDestinations = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable", "rsidtbl", "generator", "themedata", "datastore", "latentstyles" };

        /// <summary>
        /// True for null, blank text and RTF whose groups hold nothing but formatting.
        /// </summary>
        public static bool IsNullOrEmpty(string text) => string.IsNullOrWhiteSpace(StripRichTextFormat(text));

        /// <summary>
        /// The plain text of the RTF; text that is no RTF is returned as it is.
        /// </summary>
        public static string StripRichTextFormat(string text)
        {
            // Whitespace may come before the RTF header; any other text passes through unchanged,
            // null included.
            if (text == null || !text.TrimStart().StartsWith(@"{\rtf"))
                return text;
            var result = new StringBuilder();
            // int.MaxValue means nothing is being skipped. Example: "{\rtf1{\fonttbl{\f0
            // Arial;}}Hi\par}" sets skipDepth to 2 at \fonttbl, drops "Arial;", resets at the
            // closing brace of depth 2 and yields "Hi".
            int depth = 0, skipDepth = int.MaxValue;
            var encoding = Encoding.GetEncoding(1252);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '{')
                {
                    depth++;
                    // A group that opens with \* is an ignorable destination and is dropped; the
                    // depth check keeps an outer skip in force.
                    if (i + 2 < text.Length && text[i + 1] == '\\' && text[i + 2] == '*' && depth < skipDepth)
                        skipDepth = depth;
                    continue;
                }
                if (c == '}')
                {
                    if (depth == skipDepth)
                        skipDepth = int.MaxValue;
                    depth--;
                    continue;
                }
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[i + 1];
                    if (next == '\\' || next == '{' || next == '}')
                    {
                        if (depth < skipDepth)
                            result.Append(next);
                        i++;
                        continue;
                    }
                    // For \'hh, the two hex digits become one byte decoded with code page 1252,
                    // and i moves past the quote and both digits.
                    if (next == '\'' && i + 3 < text.Length)
                    {
                        if (depth < skipDepth)
                            result.Append(encoding.GetString(new[] { System.Convert.ToByte(text.Substring(i + 2, 2), 16) }));
                        i += 3;
                        continue;
                    }
                    // A control word is its letters, then an optional numeric parameter (digits or
                    // minus) and one delimiting space, all consumed; i is set one short of end
                    // because the loop increments it.
                    int start = i + 1, end = start;
                    while (end < text.Length && char.IsLetter(text[end]))
                        end++;
                    string word = text.Substring(start, end - start);
                    while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '-'))
                        end++;
                    if (end < text.Length && text[end] == ' ')
                        end++;
                    i = end - 1;
                    if (depth < skipDepth && System.Array.IndexOf(skippedDestinations, word) >= 0)
                        skipDepth = depth;
                    else if (depth < skipDepth && (word == "par" || word == "line"))
                        result.AppendLine();
                    else if (depth < skipDepth && word == "tab")
                        result.Append('\t');
                    continue;
                }
                // Raw line breaks in the RTF source are not text; only \par and \line produce
                // breaks.
                if (c == '\r' || c == '\n')
                    continue;
                if (depth < skipDepth)
                    result.Append(c);
            }
            // Trailing breaks left by a final \par are trimmed.
            return result.ToString().TrimEnd();
        }
    }
}
