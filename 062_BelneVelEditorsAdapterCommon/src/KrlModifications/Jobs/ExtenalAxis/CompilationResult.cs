/*
 * Carries either the first compiler error text or a compiled executor back from
 * ExpressionCompiler; as a MarshalByRefObject it can be used by reference across application
 * domains.
 */
using System;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   //  WEil der MOme3nteat-Execeutor im Anwendungsframework einen anderen CompieAssemblyFromSource führt,
   //  muss die Assembly in ein nage Framework geschoben werdne
   public class CompilationResult:MarshalByRefObject
   {
      public string Error { get; set; }

      public IExpressionExecutor Executor { get; set; }

      public ExternalAxisData Execute(ExternalAxisData original)
      {
         // Call only when Error is null, since Executor is set only after a successful
         // compilation.
         return Executor.Execute(original);
      }
   }
}
