/*
 * Completion entry for a declared variable. It pairs the declaration, which supplies the type and
 * module, with one identifier, which supplies the name and array dimensions. Text is the label
 * shown in the list and InsertionText is what gets inserted. Both may append brackets depending on
 * the identifier's indices. Content combines InsertionText with the module name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.Controls.CodeCompletion;
using BelneVel.Debugging.Resources;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Debugging.CodeCompletion
{
    /// <summary>
    /// Represents a completion item suggestion, that is a variable.
    /// </summary>
    public class VariableCompletionItem : CompletionItemBase
    {
        private static readonly BitmapImage VariableImage;
        private readonly IVariableDeclaration variableDeclaration;
        private readonly IKrlIdentifier identifier;

        /// <summary>
        /// Loaded once per type, so every variable item shares one field icon.
        /// </summary>
        static VariableCompletionItem()
        {
            VariableImage = Icons.Field;
        }

        public VariableCompletionItem(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier)
        {
            this.variableDeclaration = variableDeclaration;
            this.identifier = identifier;
        }

        public override ImageSource Image
        {
            get
            {
                return VariableImage;
            }
        }

        public override IKrlModule Module
        {
            get
            {
                return VariableDeclaration.Module;
            }
        }

        public override string Text
        {
            get
            {
                // Only a one-dimensional Char array is listed with brackets, for example "name[]".
                // Arrays of other types or dimensions are listed by their bare name.
                if (BaseDataType.Char.Equals(VariableDeclaration.Type) && identifier.HasIndexer() && identifier.Indices.Count == 1)
                {
                    return string.Format("{0}[]", identifier.Name);
                }

                return identifier.Name;
            }
        }

        public override string InsertionText
        {
            get
            {
                // Inserts empty index slots, with one comma per extra dimension. One index gives
                // "name[]", and three indices give "name[,,]" (Count - 1 = 2 commas). An indexer
                // with zero indices falls through to the bare name.
                if (identifier.HasIndexer())
                {
                    if (identifier.Indices.Count == 1)
                    {
                        return string.Format("{0}[]", identifier.Name);
                    }
                    else if (identifier.Indices.Count > 1)
                    {
                        string indices = new string(',', identifier.Indices.Count - 1);
                        return string.Format("{0}[{1}]", identifier.Name, indices);
                    }
                }

                return identifier.Name;
            }
        }

        public override object Content
        {
            get
            {
                // Built anew on every read from the current InsertionText and the declaration's
                // module name.
                return new CompletionItemContent(InsertionText, Module.Name);
            }
        }

        public IVariableDeclaration VariableDeclaration
        {
            get
            {
                return variableDeclaration;
            }
        }
    }
}
