namespace BelneVel.Diff.ContextMerge.Files.Comparer
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Strips block comments by joining all lines into one text and running a regex over it. The
    /// result is split back into lines.
    /// </summary>
    public class BlockCommentRemover
    {
        public static IList<string> RemoveBlockComments(IEnumerable<string> list, string startBlockDelimiter, string endBlockDelimiter)
        {
            var result = new List<string>();
            var stringBuilder = new StringBuilder();
            foreach (var s in list)
            {
                stringBuilder.AppendLine(s);
            }

            // The pattern is lazy and uses Singleline, so each match runs from a start delimiter
            // to the nearest end delimiter after it. Code between separate comments is kept.
            var commentModifier = string.Format("{0}.*?{1}", Regex.Escape(startBlockDelimiter), Regex.Escape(endBlockDelimiter));
            // Line count can change after this step. Lines inside a removed span disappear, and
            // the text around the comment is merged into one line.
            using (var stringReader = new System.IO.StringReader(Regex.Replace(stringBuilder.ToString(), commentModifier, string.Empty, RegexOptions.Singleline)))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    result.Add(line);
                }
            }

            return result;
        }
    }
}
