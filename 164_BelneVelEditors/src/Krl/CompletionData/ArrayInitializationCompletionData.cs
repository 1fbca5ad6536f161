/*
 * Builds the completion item that inserts an initialization line for one element of a declared
 * array variable. The constructor takes the variable name, element type, rank and declaration
 * comment from the array declaration. When the item is chosen, Complete removes the word typed so
 * far and builds a snippet from the module's declaration list. GetNextFreeIndex picks the first
 * index that no constant-index initialization uses yet, and the snippet is shaped by the element
 * type: a quoted string, an integer, a structure aggregate or the type's default value. Complete
 * then records the choice in the usage cache.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    using Common;
    using Common.CodeCompletion;
    using CoreUtil;
    using ICSharpCode.AvalonEdit;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Editing;
    using ICSharpCode.AvalonEdit.Snippets;
    using JetBrains.Annotations;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    using Properties;

    public sealed class ArrayInitializationCompletionData : CompletionData
    {
        #region Fields

        /// <summary>
        /// Number of dimensions of the array. It decides how many index placeholders
        /// AddIndexElements writes.
        /// </summary>
        private readonly int arrayRank;

        /// <summary>
        /// Comment taken from the array declaration, shown as the item's description.
        /// </summary>
        private readonly string description;

        /// <summary>
        /// Name of the array variable. It is both the inserted text and the key for the symbol
        /// table lookup.
        /// </summary>
        private readonly string idName;

        #endregion

        #region Constructors and Destructors

        public ArrayInitializationCompletionData(IVariableDeclaration arrayDeclaration, [NotNull] IKrlDataType elementType, int rank)
        {
            if (arrayDeclaration == null)
            {
                throw new ArgumentNullException("arrayDeclaration");
            }

            this.ElementType = elementType ?? throw new ArgumentNullException("elementType");
            this.arrayRank = rank;
            this.idName = arrayDeclaration.Identifier.Name;
            // Per-variable key into CodeCompletionDataUsageCache, so each array keeps its own
            // usage count and priority.
            this.UsageName = "ArrayInitialization." + this.idName;
            this.description = arrayDeclaration.Comment;
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, true);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The list entry shows the name with "[...]", while Text keeps only the bare name for
        /// matching against typed input.
        /// </summary>
        public override object Content => this.idName + "[...]";

        public override object Description => this.description;

        public IKrlDataType ElementType { get; set; }

        public override ImageSource Image => Resources.field.ToBitmapSource();

        public override string Text => this.idName;

        #endregion

        #region Public Methods and Operators

        public override void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            // No text is inserted unless the text area provides a TextEditor.
            var editor = textArea.GetService(typeof(TextEditor)) as TextEditor;
            if (editor == null)
            {
                return;
            }

            var krlEditor = editor as LandaliaTextEditor;
            // The word is read with the KRL word-part rules when the editor is a
            // LandaliaTextEditor; any other editor returns just below, before anything is changed.
            var word = krlEditor == null ? editor.GetWordBeforeCaret() : editor.GetWordBeforeCaret(krlEditor.GetWordParts());
            if (krlEditor == null)
            {
                return;
            }
            // Removes the partly typed word only when it matches the name (prefix or substring,
            // ignoring case), so the snippet replaces it instead of being appended to it.
            if (this.Text.StartsWith(word, StringComparison.InvariantCultureIgnoreCase) || this.Text.ToLowerInvariant().Contains(word.ToLowerInvariant()))
            {
                editor.Document.Remove(editor.CaretOffset - word.Length, word.Length);
            }

            // The declaration list comes from the model manager for the editor's file path. It is
            // used for both the free-index search and the structure lookup.
            var declarationList = this.GetDeclarationList(krlEditor);
            var completionSnippet = this.CreateSnippet(declarationList);
            completionSnippet.Insert(textArea);

            // Bumps the usage count and rereads the priority so items that are chosen often rank
            // higher later.
            if (this.UsageName != null)
            {
                CodeCompletionDataUsageCache.IncrementUsage(this.UsageName);
                this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The snippet text is "name[indices] = value", then a line break and the caret. For
        /// example, an INT array whose next free index is 3 gives "name[3] = 3", with both 3s as
        /// editable fields.
        /// </summary>
        private Snippet CreateSnippet(IDeclarationList declarationList)
        {
            var snippet = new Snippet();
            var startIndex = this.AddIndexElements(snippet, declarationList);

            // CHAR arrays are filled as whole strings, so the value is a quoted placeholder and
            // AddIndexElements leaves out the last dimension.
            if (Equals(this.ElementType, BaseDataType.Char))
            {
                snippet.Elements.Add(new SnippetTextElement() { Text = "\"" });
                snippet.Elements.Add(new SnippetReplaceableTextElement() { Text = "value" });
                snippet.Elements.Add(new SnippetTextElement() { Text = "\"" });
            }
            else if (Equals(this.ElementType, BaseDataType.Int))
            {
                // An INT element defaults to its own index number, to match the index placeholder.
                snippet.Elements.Add(new SnippetReplaceableTextElement() { Text = startIndex.ToString() });
            }
            else if (this.ElementType is CustomDataType customDataType && this.ElementType.IsStruc())
            {
                // Structure elements get an aggregate built from the structure's member list.
                CreateAggregate(declarationList, customDataType, snippet);
            }
            else
            {
                snippet.Elements.Add(new SnippetReplaceableTextElement() { Text = this.ElementType.GetDefaultValue().ToString() });
            }

            // The line break is followed by a caret element, so after insertion the caret lands on
            // the next line, ready for another entry.
            snippet.Elements.Add(new SnippetTextElement() { Text = Environment.NewLine });
            snippet.Elements.Add(new SnippetCaretElement());
            return snippet;
        }

        /// <summary>
        /// Writes "{ member default, ... }" with fixed text for each identifier of each member. If
        /// the structure declaration is not visible, it writes an empty "{ }" with the caret inside
        /// instead.
        /// </summary>
        private static void CreateAggregate(IDeclarationList declarationList, CustomDataType customDataType, Snippet snippet)
        {
            var customDeclaration = declarationList.GetVisibleStrucDeclaration(customDataType.Name);
            if (customDeclaration == null)
            {
                snippet.Elements.Add(new SnippetTextElement() { Text = "{ " });
                snippet.Elements.Add(new SnippetCaretElement());
                snippet.Elements.Add(new SnippetTextElement() { Text = " }" });
                return;
            }

            snippet.Elements.Add(new SnippetTextElement() { Text = "{ " });
            foreach (var member in customDeclaration.Members)
            {
                foreach (var identifier in member.Identifiers)
                {
                    snippet.Elements.Add(new SnippetTextElement() { Text = $"{identifier.Name} {member.Type.GetDefaultValue()}" });
                    snippet.Elements.Add(new SnippetTextElement() { Text = ", " });
                }
            }

            // Drops the ", " written after the last identifier.
            snippet.Elements.RemoveAt(snippet.Elements.Count - 1);
            snippet.Elements.Add(new SnippetTextElement() { Text = " }" });
        }

        /// <summary>
        /// Writes "name[" and the index placeholders, then "] = ". It returns the free index it
        /// used so the caller can reuse it as an INT value.
        /// </summary>
        private int AddIndexElements(Snippet snippet, IDeclarationList declarationList)
        {
            snippet.Elements.Add(new SnippetTextElement() { Text = this.Text + "[" });

            var firstFreeIndex = this.GetNextFreeIndex(declarationList);
            // For CHAR arrays the final dimension is the string itself. Rank 2 gets one index
            // followed by a comma, for example "name[3,]", and rank 1 gets "name[]".
            if (Equals(this.ElementType, BaseDataType.Char))
            {
                if (this.arrayRank == 2)
                {
                    snippet.Elements.Add(new SnippetReplaceableTextElement() { Text = firstFreeIndex.ToString() });
                    snippet.Elements.Add(new SnippetTextElement() { Text = "," });
                }
            }
            else
            {
                // For any other type, every dimension gets the same free index as its placeholder,
                // separated by commas. For example, rank 2 gives "name[3,3]".
                for (var dimension = 1; dimension <= this.arrayRank; dimension++)
                {
                    snippet.Elements.Add(new SnippetReplaceableTextElement() { Text = firstFreeIndex.ToString() });
                    if (dimension != this.arrayRank)
                    {
                        snippet.Elements.Add(new SnippetTextElement() { Text = "," });
                    }
                }
            }

            snippet.Elements.Add(new SnippetTextElement() { Text = "] = " });
            return firstFreeIndex;
        }

        private IDeclarationList GetDeclarationList(LandaliaTextEditor editor)
        {
            return editor.GetService<IKrlModelManager>().GetModule(editor.FilePath).DeclarationList;
        }

        /// <summary>
        /// Builds a list of candidate indices from 1 to the declared size of the first dimension.
        /// For each reference that sits inside an array initialization with a constant first index,
        /// that index is removed. The first index left is returned. For example, with size 5 and
        /// entries for [1] and [2], the result is 3. The method returns 0 when no candidate is
        /// left, when the symbol is unknown, or when its first declaration is not a variable
        /// declaration.
        /// </summary>
        private int GetNextFreeIndex(IDeclarationList declarationList)
        {
            if (!declarationList.SymbolTable.TryGetSymbol(this.idName, out var symbol))
            {
                return 0;
            }

            var firstDeclaration = symbol.Declarations.FirstOrDefault();
            if (!(firstDeclaration?.Parent is IVariableDeclaration declaration))
            {
                return 0;
            }

            var usedIndices = Enumerable.Range(1, declaration.Id.Indices.First()).ToList();
            foreach (var identifier in symbol.References)
            {
                var arrayInit = identifier.GetParentNode<IKrlArrayInitialization>();
                if (arrayInit == null)
                {
                    continue;
                }

                // References without any index cannot claim a slot, so they are skipped.
                if (arrayInit.IdentifierReference.Indices.Count <= 0)
                {
                    continue;
                }

                var indexNode = arrayInit.IdentifierReference.Indices[0];
                // Only constant integer indices are counted, so an entry indexed by an expression
                // leaves its slot among the candidates.
                if (indexNode != null && indexNode.TryGetConstantInteger(out var constant))
                {
                    usedIndices.Remove(constant);
                }
            }

            return usedIndices.FirstOrDefault();
        }

        #endregion
    }
}
