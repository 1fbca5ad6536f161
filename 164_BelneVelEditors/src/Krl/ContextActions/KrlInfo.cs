/*
 * Lazily works out and caches the editor state that context actions need around the caret. That
 * state is the KRL module for the editor's file path, the element and function at the caret, and
 * the variable declaration named by the word under the caret. Initialize must run first, because
 * every getter reads the editor and context it stores. Each property computes its value on first
 * read and keeps it for later reads. CurrentElement and CurrentFunction build on CurrentModule,
 * LocalVariable builds on CurrentFunction, and LocalVariableIsFunctionParameter builds on
 * LocalVariable.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class KrlInfo : IContextActionCache
    {
        private IKrlNode currentElement;

        /// <summary>
        /// Records that a lookup of the element was attempted, so a null result is not searched for
        /// again on every read.
        /// </summary>
        private bool currentElementLoaded;

        private IKrlFunction currentFunction;

        private IKrlModule currentModule;

        private KrlEditor krlEditor;

        private IVariableDeclaration localVariable;

        private bool? localVariableIsFunctionParameter;

        public void Initialize([NotNull]EditorContext context)
        {
            Context = context;
            // The getters read FilePath and KrlModelManager from this field, so the context's
            // editor is expected to be a KrlEditor.
            krlEditor = context.Editor as KrlEditor;
        }

        public EditorContext Context { get; set; }

        public IKrlNode CurrentElement
        {
            get
            {
                if (currentElement == null && !currentElementLoaded)
                {
                    try
                    {
                        // The flag is set before the lookup so that a failed or empty lookup still
                        // counts as done; later reads return the stored field without searching
                        // again.
                        currentElementLoaded = true;
                        // Files recognised by IsDatFile are searched in the module's data file and
                        // all others in its source file, both at the caret's line and column.
                        if (krlEditor.FilePath.IsDatFile())
                        {
                            currentElement = CurrentModule?.DatFile.GetElementAt(Context.CaretLine, Context.CaretColumn);
                        }
                        else
                        {
                            currentElement = CurrentModule?.SourceFile.GetElementAt(Context.CaretLine, Context.CaretColumn);
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                return currentElement;
            }
        }

        public IKrlFunction CurrentFunction
        {
            get
            {
                // A null result is not remembered, so GetFunction runs again on each read until it
                // finds a function.
                if(currentFunction == null)
                {
                    if (CurrentModule == null) return null;
                    currentFunction = CurrentModule.SourceFile.GetFunction(Context.CaretLine);
                }

                return currentFunction;
            }
        }

        public IKrlModule CurrentModule
        {
            get
            {
                // The module is requested only once a model manager exists; until then the getter
                // returns null and tries again on the next read.
                if (currentModule == null && krlEditor.KrlModelManager != null)
                {
                    currentModule = krlEditor.KrlModelManager.GetModule(krlEditor.FilePath);
                }

                return currentModule;
            }
        }

        public IVariableDeclaration LocalVariable
        {
            get
            {
                if (CurrentFunction == null) return null;

                ISymbolTableEntry symbol;
                // Looks up the editor's current word in the symbol table of the function at the
                // caret, takes only the first declaration, and treats that declaration's parent
                // node as the variable declaration.
                if (localVariable == null && CurrentFunction.SymbolTable.TryGetSymbol(Context.Editor.CurrentWord, out symbol))
                {
                    var declaration = symbol.Declarations.FirstOrDefault();
                    if (declaration != null)
                    {
                        localVariable = declaration.Parent as IVariableDeclaration;
                    }
                }

                return localVariable;
            }
        }

        public IKrlFunction GetFunctionUnderCaret()
        {
            // Returns the element itself when it is a function, otherwise the enclosing function
            // only when the function's line equals the caret line, so a caret inside a function
            // body yields null.
            if (CurrentElement == null) return null;

            var function = CurrentElement as IKrlFunction;
            if (function != null)
            {
                return function;
            }

            function = CurrentElement.GetParentNode<IKrlFunction>();
            if (function != null && function.Line == Context.CaretLine)
            {
                return function;
            }

            return null;
        }

        public IVariableDeclaration GetVariableDeclarationUnderCaret()
        {
            if (CurrentElement == null) return null;

            // Checks the parent first, then the element itself, then the grandparent, which covers
            // a caret on an identifier nested one or two levels below its declaration.
            var result = CurrentElement.Parent as IVariableDeclaration;
            if (result == null)
            {
                result = CurrentElement as IVariableDeclaration;
            }

            if (result == null)
            {
                result = CurrentElement.Parent?.Parent as IVariableDeclaration;
            }

            return result;
        }

        /// <summary>
        ///     Gets a value indicating whether the <see cref="LocalVariable" /> is defined by a function parameter.
        /// </summary>
        public bool LocalVariableIsFunctionParameter
        {
            get
            {
                // The nullable field caches a false result as well as a true one, so the parameter
                // search runs at most once.
                if (localVariableIsFunctionParameter != null) return localVariableIsFunctionParameter.Value;

                if (LocalVariable == null)
                {
                    localVariableIsFunctionParameter = false;
                }
                else
                {
                    var function = LocalVariable.GetParentNode<IKrlFunction>();
                    if (function != null)
                    {
                        var variableName = LocalVariable.Id.Name;
                        // Names are compared case-insensitively with the invariant culture, so a
                        // variable "count" matches a parameter declared as "COUNT".
                        localVariableIsFunctionParameter = function.ParameterDefinitions.Any(p => variableName.Equals(p.Id.Name, StringComparison.InvariantCultureIgnoreCase));
                    }
                    else
                    {
                        localVariableIsFunctionParameter = false;
                    }
                }

                return localVariableIsFunctionParameter.Value;
            }
        }
    }
}
