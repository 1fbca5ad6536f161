/*
 * Removes one identifier and an adjoining comma from a declaration line, using the line and column
 * recorded when the change was created.
 */
using System;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
    public class RemoveIdInDeclaration : ChangeBase
    {
        private readonly IKrlIdentifier identifier;

        public RemoveIdInDeclaration(string filePath, IKrlIdentifier identifier) : base(filePath)
        {
            this.identifier = identifier;
            Line = identifier.Line;
            Column = identifier.Column;
        }

        public override void Perform(TextDocument document)
        {
            var offset = document.GetOffset(Line, Column);
            var idName = document.GetText(offset, identifier.Name.Length);

            // If the text at the stored position no longer spells the name, compared ignoring
            // case, nothing is changed.
            if (!identifier.Name.Equals(idName, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            var declarationText = document.GetText(document.GetLineByNumber(Line));
            if (IsACommaAfterTheId(declarationText, Column))
            {
                // The 1-based column is used as a 0-based index. In DECL INT a,b, a sits at column
                // 10, the comma at index 10, and 10-10+2 removes a and its comma.
                var commaIndex = declarationText.IndexOf(',', Column);
                document.Remove(offset, commaIndex - Column + 2);
                return;
            }

            // For the last identifier on the line, walks back from its start to the previous comma
            // and removes from that comma to the end of the name, as in ,b.
            if (declarationText.Substring(0,Column -1).LastIndexOf(',') >= 0)
            {
                int count = identifier.Name.Length;
                do
                {
                    offset--;
                    count++;
                } while (document.GetCharAt(offset) != ',');
               
                document.Remove(offset, count);
            }


        }

        /// <summary>
        /// Scanning stops at the first semicolon, so commas after it do not count.
        /// </summary>
        private bool IsACommaAfterTheId(string line, int startIndex)
        {
            for (int i = startIndex; i < line.Length; i++)
            {
                var currentChar = line[i];
                if (currentChar == ';')
                {
                    return false;
                }
                if (currentChar == ',')
                {
                    return true;
                }
            }
            return false;
        }
    }
}
