/*
 * Validates, quotes and unquotes AS2 names: ValidAS2Name accepts 1 to 128 printable ASCII
 * characters, QuoteAS2Name wraps a name in double quotes with backslash escapes when needed, and
 * DequoteAS2Name reverses that.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace SBAS2
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public class __Global
    {
        private static readonly char[] NameSpecials = "()<>@,;:\\\"/[]?={} \t".ToCharArray();

        public static bool ValidAS2Name(string Name)
        {
            if (Name == null || Name.Length < 1 || Name.Length > 128)
                return false;
            foreach (char c in Name)
            {
                // Only 0x20 to 0x7E pass, so a space is allowed but a tab or any non-ASCII
                // character is not.
                if (c < 0x20 || c > 0x7E)
                    return false;
            }
            return true;
        }

        public static string QuoteAS2Name(string Name)
        {
            if (!string.IsNullOrEmpty(Name) && Name.IndexOfAny(NameSpecials) < 0)
                return Name;
            // Empty, null or any NameSpecials character forces quoting: a"b becomes "a\"b" and
            // null becomes "".
            return "\"" + (Name ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        public static string DequoteAS2Name(string Value)
        {
            string name = (Value ?? "").Trim();
            if (name.Length < 2 || name[0] != '"' || name[name.Length - 1] != '"')
                return name;
            StringBuilder result = new StringBuilder();
            for (int i = 1; i < name.Length - 1; i++)
            {
                // A backslash escapes the next character, except one right before the closing
                // quote, which is kept: "a\"b" gives a"b and "ab\" gives ab\.
                if (name[i] == '\\' && i < name.Length - 2)
                    i++;
                result.Append(name[i]);
            }
            return result.ToString();
        }
    }
}
