/*
 * Serializable data classes for a motion copy: MotionClipoardData carries a file path, a cut flag,
 * the text and a list of MotionStatement entries, each with its original line and the
 * MotionVariable declarations and names it holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BelneVel.Editors.Clipboard.Data
{
    [Serializable]
    [DebuggerDisplay("{OriginalLine}")]
    public class MotionStatement
    {
        public MotionStatement()
        {
            // Lists start empty so new instances can be filled without null checks, though the
            // setters still accept null.
            Variables = new List<MotionVariable>();
        }

        public string OriginalLine { get; set; }

        public List<MotionVariable> Variables { get; set; }
    }

    [Serializable]
    [DebuggerDisplay("{Name}")]
    public class MotionVariable
    {
        public string Declaration { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// PasteCommandBinding recognizes this payload through ILandaliaClipboardData. FilePath is
    /// passed on to the motion paste refactoring.
    /// </summary>
    [Serializable]
    public class MotionClipoardData : ILandaliaClipboardData
    {
        public MotionClipoardData()
        {
            Statements = new List<MotionStatement>();
        }

        public string FilePath { get; set; }

        public bool IsCut { get; set; }

        public List<MotionStatement> Statements { get; set; }

        public string Text { get; set; }
    }
}
