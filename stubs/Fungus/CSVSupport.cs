// Replacement of the Fungus localisation tool's CSVSupport.Unescape: turns the backslash escapes in
// a table cell into their characters.
using System.Text;

namespace Fungus
{
    public static class CSVSupport
    {
        // \n, \r and \t become a newline, a carriage return and a tab; a backslash before any
        // other character (\\, \", \') stands for that character. A lone trailing backslash stays.
        public static string Unescape(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('\\') < 0) return text;
            StringBuilder result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c != '\\' || i == text.Length - 1)
                {
                    result.Append(c);
                    continue;
                }
                char next = text[++i];
                switch (next)
                {
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    default: result.Append(next); break;
                }
            }
            return result.ToString();
        }
    }
}
