/*
 * Builds and inspects a tree of FOLD/ENDFOLD regions over an editor's text, with this class as its
 * root. Create hands the reader to FoldModelCreator, TopLevelFolds exposes the outermost folds,
 * and IsValid counts marker nesting over the raw lines without building a tree. TraceFoldModel
 * dumps every line with its number and the range of its enclosing fold.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    public class FoldModel : FoldModelFold
    {
        public ReadOnlyCollection<FoldModelFold> TopLevelFolds
        {
            get
            {
                using (new MiniProfiler("GetTopLevelFolds"))
                {
                    // A new list is copied on each read, so the returned collection does not
                    // follow later edits to the tree.
                    return new ReadOnlyCollection<FoldModelFold>(DirectChildFolds.ToList());
                }
            }
        }

        public static FoldModel Create(ICodeRead file)
        {
            using (new MiniProfiler("CreateFoldModel"))
            {
                return FoldModelCreator.Parse(file);
            }
         }
      
        public static FoldModelValidationState IsValid(ICodeRead codeRead)
        {
            return Check(GetLines(codeRead));
        }
        internal void TraceFoldModel()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var x in Lines)
            {
                sb.Append(string.Format("{1:0000}:{0}", x, x.LineNumber));
                if (x.Parent != null)
                    sb.Append(string.Format("||({0}:{1})", x.Parent.StartLine.LineNumber, x.Parent.EndLine.LineNumber));
                sb.AppendLine(string.Empty);
            }
            // Writes to the current user's desktop and overwrites any earlier trace of the same
            // name.
            File.WriteAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FoldModelTrace.txt"), sb.ToString());
        }
        private static IEnumerable<string> GetLines(ICodeRead codeRead)
        {
            var lines = codeRead.LineCount;
            var x = codeRead.GetLines(0, lines);
            return x.SplitLines();
        }
    }
}
