/*
 * Wraps the IModuleTechHandler2 given at construction. Each member except IsVariableExisting
 * forwards directly to it, while that one answers through the KrlModel property. Every property
 * and method is virtual, so a subclass can replace any of them.
 */
using System;
using System.IO;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    public class Module
    {
        /// <summary>
        /// All state lives in this implementation; Module stores nothing else.
        /// </summary>
        private readonly IModuleTechHandler2 implementation;

        /// <summary>
        /// Leaves the implementation null, so any member a subclass does not override throws
        /// NullReferenceException when used.
        /// </summary>
        public Module()
        {
        }

        public Module(IModuleTechHandler2 module)
        {
            this.implementation = module;
        }

        public virtual bool CursorWasOnClosedFoldOnOpening
        {
            get
            {
                // Read from and written to the implementation; Module keeps no copy of its own.
                return implementation.CursorWasOnClosedFoldOnOpening;
            }

            set
            {
                implementation.CursorWasOnClosedFoldOnOpening = value;
            }
        }

        public virtual string FileName
        {
            get
            {
                return implementation.FileName;
            }
        }

        public virtual FoldModel FoldModel
        {
            get
            {
                return implementation.FoldModel;
            }
        }

        public virtual bool IsCursorOnClosedFold
        {
            get
            {
                return implementation.IsCursorOnClosedFold;
            }
        }

        public virtual bool IsProgramSelected
        {
            get
            {
                return implementation.IsProgramSelected;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return implementation.IsReadOnly;
            }
        }

        public virtual KrlModel KrlModel
        {
            get
            {
                return implementation.KrlModel;
            }
        }

        public virtual int LineCount
        {
            get
            {
                return implementation.LineCount;
            }
        }

        public virtual int LineCursorIsOn
        {
            get
            {
                return implementation.LineCursorIsOn;
            }

            set
            {
                // The new value goes to the implementation as is, with no range check here.
                implementation.LineCursorIsOn = value;
            }
        }

        public virtual int LineCursorWasOnOpening
        {
            get
            {
                // Stored on the implementation; ReplaceFoldAtLineWhereCursorWasOnOpening takes no
                // line argument, so the line it targets is chosen there.
                return implementation.LineCursorWasOnOpening;
            }

            set
            {
                implementation.LineCursorWasOnOpening = value;
            }
        }

        public virtual LineSpan SelectionSpan
        {
            get
            {
                return implementation.SelectionSpan;
            }
        }

        public virtual void DeleteLines(int startLine, int numberOfLines)
        {
            // No range check here; only the implementation interprets startLine and numberOfLines.
            this.implementation.DeleteLines(startLine, numberOfLines);
        }

        public virtual string GetLine(int lineNumber)
        {
            return implementation.GetLine(lineNumber);
        }

        public virtual Stream GetStream()
        {
            return this.implementation.GetStream();
        }

        public virtual void InsertLines(int afterLine, string lines)
        {
            this.implementation.InsertLines(afterLine, lines);
        }

        public virtual int InsertLinesAfterCurrentFold(string lines)
        {
            // The returned number comes straight from the implementation, which sets its meaning.
            return this.implementation.InsertLinesAfterCurrentFold(lines);
        }

        public virtual int InsertLinesAfterCurrentTopLevelFold(string lines)
        {
            return this.implementation.InsertLinesAfterCurrentTopLevelFold(lines);
        }

        public virtual int InsertLinesAfterFoldOfLine(int lineNumber, string lines)
        {
            return this.implementation.InsertLinesAfterFoldOfLine(lineNumber, lines);
        }

        public virtual void OpenCloseFoldCursorIsOn()
        {
            this.implementation.OpenCloseFoldCursorIsOn();
        }

        public virtual void Redeclare(GenericStructure structure)
        {
            // Each Redeclare and GlobalRedeclare overload forwards as is; the structure form and
            // the name, type and value form reach different implementation methods.
            this.implementation.Redeclare(structure);
        }

        public virtual void Redeclare(string variableName, string variableType, string variableValue)
        {
            this.implementation.Redeclare(variableName, variableType, variableValue);
        }

        public virtual void GlobalRedeclare(GenericStructure structure)
        {
            this.implementation.GlobalRedeclare(structure);
        }

        public virtual void GlobalRedeclare(string variableName, string variableType, string variableValue)
        {
            this.implementation.GlobalRedeclare(variableName, variableType, variableValue);
        }

        public virtual void Replace(FoldModelFold foldModelFold, string lines)
        {
            // Replace and ReplaceFold take the same argument types but forward to separate
            // implementation methods.
            this.implementation.Replace(foldModelFold, lines);
        }

        public virtual void ReplaceCurrentFold(string lines)
        {
            this.implementation.ReplaceCurrentFold(lines);
        }

        public virtual void ReplaceCurrentTopLevelFold(string lines)
        {
            this.implementation.ReplaceCurrentTopLevelFold(lines);
        }

        public virtual void ReplaceFold(FoldModelFold fold, string lines)
        {
            this.implementation.ReplaceFold(fold, lines);
        }

        public virtual void ReplaceFoldAtLine(int lineNumber, string lines)
        {
            this.implementation.ReplaceFoldAtLine(lineNumber, lines);
        }

        public virtual void ReplaceFoldAtLineWhereCursorWasOnOpening(string lines)
        {
            this.implementation.ReplaceFoldAtLineWhereCursorWasOnOpening(lines);
        }

        /// <summary>
        /// Passes the fold list, the new lines and the line count unchanged; how they are paired up
        /// is decided by the implementation.
        /// </summary>
        /// <summary>
        /// Whether the module's KRL model declares a variable of this name.
        /// </summary>
        public virtual bool IsVariableExisting(string name)
        {
            // Goes through the KrlModel property rather than the implementation directly, so a
            // subclass that overrides KrlModel changes this answer too.
            return this.KrlModel.IsVariableExisting(name);
        }

        public virtual void ReplaceFolds(System.Collections.Generic.List<FoldModelFold> foldList, System.Collections.Generic.List<string> foldLines, int numberOfLinesToReplace)
        {
            implementation.ReplaceFolds(foldList, foldLines, numberOfLinesToReplace);
        }

        public virtual void SelectLine(int p)
        {
            // The line number is passed on unchanged.
            implementation.SelectLine(p);
        }

        internal virtual ICodeRead DatToCodeRead()
        {
            // The reader returned comes from the implementation.
            return implementation.DatToCodeRead();
        }

        internal virtual void Dispose()
        {
            // Module does not implement IDisposable and this method is internal, so a using block
            // cannot call it; code in the same assembly must call it explicitly.
            implementation.Dispose();
        }
    }
}
