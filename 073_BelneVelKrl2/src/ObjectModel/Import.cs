using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System;

namespace BelneVel.Krl2.ObjectModel
{
   
   /// <summary>
   /// Import declaration holding a path and a variable name on top of its declared data type.
   /// </summary>
   internal class Import : DeclarationWithDataType, IKrlImport
   {
      public string Path { get; set; }
      public string VariableName { get; set; }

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
