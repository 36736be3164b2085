// Stand-in for the ArabicSupport plug-in: joins Arabic letters into their presentation forms and orders the text for a left-to-right renderer.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Number of forms (isolated, final, initial, medial) of each letter in the Presentation Forms-B block:
        // U+0621..U+063A start at U+FE80 and U+0641..U+064A at U+FED1; 1 = joins neither side, 2 = joins the letter before only, 4 = both.
        static readonly byte[] FormsHamzaToGhain = { 1, 2, 2, 2, 2, 4, 2, 4, 2, 4, 4, 4, 4, 4, 2, 2, 2, 2, 4, 4, 4, 4, 4, 4, 4, 4 };
        static readonly byte[] FormsFehToYeh = { 4, 4, 4, 4, 4, 4, 4, 2, 2, 4 };
        const char Lam = '\u0644', Tatweel = '\u0640';

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            string[] lines = str.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                bool cr = line.EndsWith("\r");
                if (cr) line = line.Substring(0, line.Length - 1);
                lines[i] = FixLine(line, showTashkeel, useHinduNumbers) + (cr ? "\r" : "");
            }
            return string.Join("\n", lines);
        }

        static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            bool arabic = false;
            foreach (char c in line) arabic |= IsRtl(c);
            if (!arabic) return line;

            // Base letters, each with the marks (tashkeel) that follow it; marks do not break the joining.
            List<char> bases = new List<char>();
            List<string> marks = new List<string>();
            foreach (char c in line)
            {
                if (IsMark(c))
                {
                    if (!showTashkeel) continue;
                    if (bases.Count > 0) { marks[marks.Count - 1] += c; continue; }
                }
                bases.Add(c);
                marks.Add("");
            }

            // Shaped clusters in reading order.
            List<string> clusters = new List<string>();
            for (int i = 0; i < bases.Count; i++)
            {
                char c = bases[i];
                bool joinsBefore = i > 0 && JoinsNext(bases[i - 1]);
                int ligature = c == Lam && i + 1 < bases.Count ? LamAlef(bases[i + 1]) : 0;
                if (ligature != 0)
                {
                    clusters.Add((char)(ligature + (joinsBefore ? 1 : 0)) + marks[i] + marks[i + 1]);
                    i++;
                    continue;
                }
                int forms = Forms(c, out int isolated);
                if (forms > 0)
                {
                    bool joinsAfter = forms == 4 && i + 1 < bases.Count && JoinsPrevious(bases[i + 1]);
                    int form = forms == 1 ? 0 : joinsBefore && joinsAfter ? 3 : joinsBefore ? 1 : joinsAfter ? 2 : 0;
                    c = (char)(isolated + form);
                }
                else if (useHinduNumbers && c >= '0' && c <= '9')
                    c = (char)('\u0660' + (c - '0'));
                clusters.Add(c + marks[i]);
            }

            // Right-to-left display: the whole line is reversed (brackets mirrored), then each left-to-right run
            // (Latin words, numbers, with the spaces and signs between them) is turned back.
            clusters.Reverse();
            for (int i = 0; i < clusters.Count; i++) clusters[i] = Mirror(clusters[i]);
            for (int i = 0; i < clusters.Count; i++)
            {
                if (!IsLtr(clusters[i][0])) continue;
                int end = i;
                for (int j = i; j < clusters.Count && !IsRtl(clusters[j][0]); j++)
                    if (IsLtr(clusters[j][0])) end = j;
                clusters.Reverse(i, end - i + 1);
                for (int j = i; j <= end; j++) clusters[j] = Mirror(clusters[j]);
                i = end;
            }
            StringBuilder result = new StringBuilder();
            foreach (string cluster in clusters) result.Append(cluster);
            return result.ToString();
        }

        // The forms count of an Arabic letter and the code of its isolated form; 0 for anything else.
        static int Forms(char c, out int isolated)
        {
            isolated = 0;
            int code = 0xFE80;
            if (c >= '\u0621' && c <= '\u063A')
            {
                for (int k = 0; k < c - 0x0621; k++) code += FormsHamzaToGhain[k];
                isolated = code;
                return FormsHamzaToGhain[c - 0x0621];
            }
            if (c >= '\u0641' && c <= '\u064A')
            {
                code = 0xFED1;
                for (int k = 0; k < c - 0x0641; k++) code += FormsFehToYeh[k];
                isolated = code;
                return FormsFehToYeh[c - 0x0641];
            }
            return 0;
        }

        static bool JoinsNext(char c) { return c == Tatweel || Forms(c, out _) == 4; }
        static bool JoinsPrevious(char c) { return c == Tatweel || Forms(c, out _) >= 2; }

        // Isolated form of the lam-alef ligature for an alef (madda, hamza above, hamza below, plain); 0 if not an alef.
        static int LamAlef(char c)
        {
            switch (c)
            {
                case '\u0622': return 0xFEF5;
                case '\u0623': return 0xFEF7;
                case '\u0625': return 0xFEF9;
                case '\u0627': return 0xFEFB;
                default: return 0;
            }
        }

        static bool IsMark(char c) { return (c >= '\u064B' && c <= '\u065F') || c == '\u0670'; }

        static bool IsDigit(char c) { return (c >= '0' && c <= '9') || (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9'); }

        static bool IsRtl(char c)
        {
            return !IsDigit(c) && ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'));
        }

        static bool IsLtr(char c) { return IsDigit(c) || (char.IsLetter(c) && !IsRtl(c)); }

        static string Mirror(string cluster)
        {
            int k = "()[]{}<>".IndexOf(cluster[0]);
            return k < 0 ? cluster : ")(][}{><"[k] + cluster.Substring(1);
        }
    }
}
