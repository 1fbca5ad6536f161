/*
 * Models an IMPORT declaration naming a data type, a local variable name and the path it is
 * imported from. Identifier builds a new Id at the declaration's position on every access, and
 * references are looked up by VariableName. ToKrl writes the whole declaration on a single line,
 * with any trailing comment appended.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
   
   internal class Import : DeclarationWithDataType, IKrlImport
   {
      public string Path { get; set; }
      public string VariableName { get; set; }

      /// <summary>
      /// The imported variable's local name, or null when none is set.
      /// </summary>
      public IKrlIdentifier Identifier => VariableName == null ? null : new Id(VariableName) { Line = Line, Column = Column, Module = Module, Parent = this };

      /// <summary>
      /// References are matched by the local variable name, not by the path.
      /// </summary>
      public IEnumerable<IKrlIdentifierReference> GetReferences() => FindReferences(VariableName);

      /// <summary>
      /// Written as <c>IMPORT type name IS path</c>.
      /// </summary>
      public override string ToKrl(IFormatterContext context)
      {
         var sb = new StringBuilder(context.GetIndentation());
         // A null Type appends nothing, which leaves two spaces between IMPORT and the variable
         // name.
         sb.Append("IMPORT ").Append(Type?.ToKrl(context)).Append(' ').Append(VariableName).Append(" IS ").Append(Path);
         AppendCommentIfExisting(sb);
         return sb.ToString();
      }

      public override object Clone()
      {
         var clone = new Import { Line = Line, Column = Column, EndColumn = EndColumn, ParsedToLine = ParsedToLine, Path = Path, VariableName = VariableName, Comment = Comment };
         // The type is cloned separately and attached with SetType; a null Type stays null.
         clone.SetType((IKrlDataType)Type?.Clone());
         return clone;
      }

      public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
      {
         if (visitor == null)
         {
            throw new ArgumentNullException(nameof(visitor));
         }
         visitor.VisitImport(this);
      }
   }
}
