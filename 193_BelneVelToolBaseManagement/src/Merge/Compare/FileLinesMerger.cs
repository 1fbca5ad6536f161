/*
 * Merges lines of a source file into a target file held in memory. The constructor reads the
 * target (getReader called with true) and then the source (false) into line lists, and a null file
 * yields an empty list. MergeLines edits the target list from a set of change items, and Commit
 * then writes that list through a writer opened on the target. The line numbers on change items
 * are used directly as zero-based list indices.
 */
using System.IO;
using BelneVel.ToolBaseManagement.Merge.ViewModel;

namespace BelneVel.ToolBaseManagement.Merge.Compare {
  using System;
  using System.Collections.Generic;
  using System.Linq;

  internal class FileLinesMerger<T> {
    private readonly T targetFile;
    private readonly Func<T, bool, TextReader> getReader;
    private readonly IList<string> sourceLines;
    private readonly IList<string> targetLines;

    public FileLinesMerger(T source, T target, Func<T, bool, TextReader> getReader) {
      targetFile = target;
      this.getReader = getReader;
      sourceLines = new List<string>();
      targetLines = new List<string>();

      FillLines(target, true, targetLines);
      FillLines(source, false, sourceLines);
    }

    public void Commit(Func<T, TextWriter> getWriter) {
      using (var tw = getWriter(targetFile)) {
        foreach (var targetLine in targetLines) {
          tw.WriteLine(targetLine);
        }
      }
    }

    internal void MergeLines(IEnumerable<LoadDataMergeItemViewModel> changes) {
      // Items are ordered by their target line, or by their source line when there is no target.
      var items = changes.OrderBy(ch => ch.Target != null ? ch.Target.Line : ch.Source.Line);

      // Removals are deferred so that the replacements and appends in this loop see the original
      // indices. Because the pushes come in ascending order, popping yields the highest index
      // first. For example, pushes of 3 then 7 remove 7 first, so index 3 still points at the
      // right line.
      var lineForRemove = new Stack<int>();
      foreach (var item in items) {
        // An item with no source deletes its target line. A source with no target is inserted, and
        // a pair replaces the target line with the source text.
        if (item.Source == null) {
          if (item.Target != null) {
            lineForRemove.Push(item.Target.Line);
          }
        } else {
          var lineText = GetLineText(sourceLines, item.Source.Line);
          if (item.Target == null) {
            AppendLine(targetLines, lineText);
          } else {
            ReplaceLine(targetLines, item.Target.Line, lineText);
          }
        }
      }

      while (lineForRemove.Count != 0) {
        var line = lineForRemove.Pop();
        RemoveLine(targetLines, line);
      }
    }

    private void RemoveLine(IList<string> buffer, int line) {
      buffer.RemoveAt(line);
    }

    private void AppendLine(IList<string> buffer, string lineText) {
      // The new line goes just before the first line that equals "ENDDAT" exactly. If no such line
      // exists, the buffer is left unchanged.
      for (int i = 0; i < buffer.Count; i++) {
        if (string.Equals(buffer[i], "ENDDAT")) {
          buffer.Insert(i, lineText);
          return;
        }
      }
    }


    private void FillLines(T source, bool local, IList<string> lines) {
      if (source != null) {
        using (var tr = getReader(source, local)) {
          string line;
          while ((line = tr.ReadLine()) != null) {
            lines.Add(line);
          }
        }
      }
    }

    private string GetLineText(IList<string> buffer, int lineNumber) {
      return buffer[lineNumber];
    }

    private void ReplaceLine(IList<string> buffer, int lineNumber, string lineText) {
      buffer[lineNumber] = lineText;
    }
  }
}
