// Stand-in for SecureBlackbox unit SBStringList: a list of strings that reads and writes its lines
// as one text.
using System.Collections.Generic;
using System.Text;

namespace SBStringList
{
    public class TElStringList
    {
        private readonly List<string> lines = new List<string>();

        public int Count
        {
            get { return lines.Count; }
        }

        public string Text
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (string line in lines)
                {
                    text.Append(line).Append("\r\n");
                }
                return text.ToString();
            }
            set
            {
                lines.Clear();
                string text = (value ?? "").Replace("\r\n", "\n").Replace('\r', '\n');
                if (text.EndsWith("\n"))
                {
                    text = text.Substring(0, text.Length - 1);
                }
                if (text.Length > 0)
                {
                    lines.AddRange(text.Split('\n'));
                }
            }
        }

        public string get_Strings(int Index)
        {
            return lines[Index];
        }

        public int Add(string S)
        {
            lines.Add(S);
            return lines.Count - 1;
        }
    }
}
