/*
 * Refactoring context for KRL code that holds the module and model and turns the cursor line and
 * column into a syntax element and a function. Both are looked up on first access and then stored.
 */
using System;
using System.IO;

using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    public class KrlContext : RefactoringContext, IKrlContext
    {
        private IKrlNode currentElement;
        private IKrlFunction currentFunction;

        /// <summary>
        /// The model is taken from the module; without a module, CurrentModel stays null.
        /// </summary>
        public KrlContext(IKrlModule currentModule, IServiceProvider provider, int line, int column, string path, string currentWord)
            : base(provider, line, column, path, currentWord)
        {
            CurrentModule = currentModule;
            if (currentModule != null)
            {
                CurrentModel = currentModule.Model;
            }
        }

        /// <summary>
        /// A model-only context without a position or module, so CurrentElement and CurrentFunction
        /// are always null.
        /// </summary>
        public KrlContext(IKrlModel krlModel)
            : base(provider: null, line: 0, column: 0, path: null, currentWord: null)
        {
            CurrentModel = krlModel;
        }

        /// <summary>
        /// Builds a context positioned at the identifier, with its name as the current word.
        /// </summary>
        public static KrlContext FromId(IKrlIdentifier identifier)
        {
            return new KrlContext(identifier.Module, null, identifier.Line, identifier.Column, identifier.GetPath(), identifier.Name);
        }

        public IKrlNode CurrentElement
        {
            get
            {
                // A null lookup result is not stored, so the lookup runs again on the next access.
                if (currentElement == null && CurrentModule != null)
                {
                    if (DocumentType.IsDatFile())
                    {
                        currentElement = CurrentModule.DatFile.GetElementAt(Line, Column);
                    }
                    else
                    {
                        currentElement = CurrentModule.SourceFile.GetElementAt(Line, Column);
                    }
                }

                return currentElement;
            }
        }

        public IKrlModel CurrentModel { get; }

        public IKrlModule CurrentModule { get; }

        public IKrlFunction CurrentFunction
        {
            get
            {
                // This path check runs before the stored value is used, so a dat path always gives
                // null.
                if (Path.IsDatFile())
                {
                    return null;
                }

                if (currentFunction == null)
                {
                    if (CurrentModule == null)
                    {
                        return null;
                    }

                    currentFunction = CurrentModule.SourceFile.GetFunction(Line);
                }

                return currentFunction;
            }
        }
    }
}
