/*
 * Turns a user expression into a runnable IExpressionExecutor by pasting it into a fixed C# class
 * template and compiling that in memory with the CodeDOM C# provider. The generated Execute copies
 * the six nullable axis values of the input into both current and Old fields, runs the expression
 * as statements, and returns the current values as a new ExternalAxisData. A failed compilation
 * gives a CompilationResult holding the first error text; a successful one gives a result holding
 * a new instance of the generated class. Deriving from MarshalByRefObject with an unlimited lease
 * lets the compiler be used from another application domain.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BelneVel.EditorsAdapter.Common.Properties;
using Microsoft.CSharp;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   //  WEil der MOme3nteat-Execeutor im Anwendungsframework einen anderen CompieAssemblyFromSource führt,
   //  muss die Assembly in ein nage Framework geschoben werdne
   public class ExpressionCompiler: MarshalByRefObject
   {
      #region Fields

      private readonly HashSet<string> allowedErrors = new HashSet<string>{"CS0103" /* No Such Variable */};
      private CompilerParameters parameters;

      #endregion

      #region Properties

      /// <summary>
      /// Built once and reused. The compiled code references this assembly by its simple name plus
      /// the extension of its CodeBase, e.g. CodeBase ending in ".dll" gives the name with ".dll",
      /// so the template can see ExternalAxisData, IExpressionExecutor and Resources;
      /// GenerateInMemory means no assembly file is written.
      /// </summary>
      private CompilerParameters CompilerParameters
      {
         get {
            if (this.parameters == null)
            {
               // Configure compilation parameters
               this.parameters = new CompilerParameters();

               var currentAssembly = GetType().Assembly;
               var extension = Path.GetExtension(currentAssembly.CodeBase);

               this.parameters.ReferencedAssemblies.Add(currentAssembly.GetName().Name + extension);
               this.parameters.GenerateInMemory = true;
            }

            return this.parameters;
         }
      }

      #endregion

      /// <summary>
      /// Compiliert die übergebene KRL-Expression in eine ausführbare Funktion
      /// </summary>
      /// <param name="expression">Expression, die kompiliert werden soll</param>
      /// <returns>Kompilierte Methode</returns>
      public CompilationResult Compile(string expression)
      {
         // ExternalAxisData's namespace fills the Type placeholder and its name fills every Name
         // placeholder.
         var referenceType = typeof (ExternalAxisData);
         var referenceName = referenceType.Name;
         const string originalPrefix = "old";

         // In the template the E and OldE getters throw MemberAccessException when their backing
         // value is null, so reading an undefined axis fails while the expression runs. Setting a
         // Defined property to true keeps an existing value or starts at 0.0, and setting it false
         // clears the axis. The backing fields are static, and Execute overwrites all twelve
         // before running the expression; only the current values reach the returned object, so
         // writing an Old property changes nothing in the output.
         var fullSource = @"
            namespace BelneVel
            {            
                using System; 
                using System.Diagnostics;
                using System.Collections.Generic;

                using <Type>;

                public class ExpressionExecutor : IExpressionExecutor
                {                

                     private static double? ë1, ë2, ë3, ë4, ë5, ë6, øldE1, øldE2, øldE3, øldE4, øldE5, øldE6;

                     public double E1 {get { return GetValue(ë1, ""E1"");} set { ë1 = value; } }
                     public double E2 {get { return GetValue(ë2, ""E2"");} set { ë2 = value; } }
                     public double E3 {get { return GetValue(ë3, ""E3"");} set { ë3 = value; } }
                     public double E4 {get { return GetValue(ë4, ""E4"");} set { ë4 = value; } }
                     public double E5 {get { return GetValue(ë5, ""E5"");} set { ë5 = value; } }
                     public double E6 {get { return GetValue(ë6, ""E6"");} set { ë6 = value; } }

                     public double OldE1 {get { return GetValue(øldE1, ""OldE1"");} set { øldE1 = value; } }
                     public double OldE2 {get { return GetValue(øldE2, ""OldE2"");} set { øldE2 = value; } }
                     public double OldE3 {get { return GetValue(øldE3, ""OldE3"");} set { øldE3 = value; } }
                     public double OldE4 {get { return GetValue(øldE4, ""OldE4"");} set { øldE4 = value; } }
                     public double OldE5 {get { return GetValue(øldE5, ""OldE5"");} set { øldE5 = value; } }
                     public double OldE6 {get { return GetValue(øldE6, ""OldE6"");} set { øldE6 = value; } }

                     public bool E1Defined { get { return ë1.HasValue; } set { ë1 = value ? (ë1.HasValue ? ë1 : 0.0) : null; }}
                     public bool E2Defined { get { return ë2.HasValue; } set { ë2 = value ? (ë2.HasValue ? ë2 : 0.0) : null; }}
                     public bool E3Defined { get { return ë3.HasValue; } set { ë3 = value ? (ë3.HasValue ? ë3 : 0.0) : null; }}
                     public bool E4Defined { get { return ë4.HasValue; } set { ë4 = value ? (ë4.HasValue ? ë4 : 0.0) : null; }}
                     public bool E5Defined { get { return ë5.HasValue; } set { ë5 = value ? (ë5.HasValue ? ë5 : 0.0) : null; }}
                     public bool E6Defined { get { return ë6.HasValue; } set { ë6 = value ? (ë6.HasValue ? ë6 : 0.0) : null; }}

                     public IEnumerable<double?> Axis
                     {
                        get
                        {
                           yield return ë1;
                           yield return ë2;
                           yield return ë3;
                           yield return ë4;
                           yield return ë5;
                           yield return ë6;
                        }
                     }

                     private double GetValue(double? value, string name)
                     {
                        if (value.HasValue)
                           return value.Value;

                        throw new MemberAccessException(string.Format(BelneVel.EditorsAdapter.Common.Properties.Resources.InvalidComponentAccess, name));
                     }

                     public <Name> Execute(<Name> input)
                     {
                        øldE1 = ë1 = input.E1;
                        øldE2 = ë2 = input.E2;
                        øldE3 = ë3 = input.E3;
                        øldE4 = ë4 = input.E4;
                        øldE5 = ë5 = input.E5;
                        øldE6 = ë6 = input.E6;

                        <Expression>;

                        return new <Name> { E1 = ë1, E2 = ë2, E3 = ë3, E4 = ë4, E5 = ë5, E6 = ë6 };
                    }
                }
            }";

         fullSource = fullSource.Replace("<Type>", referenceType.Namespace);
         fullSource = fullSource.Replace("<Name>", referenceName);
         // The expression goes in verbatim and the template adds one semicolon, e.g. "E1 = -E1"
         // becomes the statement "E1 = -E1;", and "E1 = E2; E2 = 0" also compiles as two
         // statements.
         fullSource = fullSource.Replace("<Expression>", expression);
         fullSource = fullSource.Replace("<OriginalPrefix>", originalPrefix);

         var provider = new CSharpCodeProvider();
         var results = provider.CompileAssemblyFromSource(this.CompilerParameters, fullSource);

         // A non-null error ends compilation here, and the result then carries no executor.
         var error = GetError(results);
         if (error != null)
            return new CompilationResult { Error = error};

         //  Asemmbly lauden, Type holen und eine Instanz davon erzeugen
         var assembly = results.CompiledAssembly;
         // This full name must match the template's namespace and class name; if they diverge
         // GetType returns null and CreateInstance throws.
         var type = assembly.GetType("BelneVel.ExpressionExecutor");

         return new CompilationResult {
            Executor = Activator.CreateInstance(type) as IExpressionExecutor
         };
      }

      #region Overrides of MarshalByRefObject

      /// <summary>
      /// Returning null gives the object an unlimited lifetime lease, so a proxy in another
      /// application domain keeps it alive for as long as it is used.
      /// </summary>
      public override object InitializeLifetimeService()
      {
         return null;
      }

      #endregion

      /// <summary>
      /// Ermittelt den ersten aufgetretenen Fehler.
      /// </summary>
      /// <param name="results">Compilerinfo</param>
      /// <returns>Falls ein Fehler aufgetreten ist, dessen Fehlermeldung, sonst null.</returns>
      private string GetError(CompilerResults results)
      {
         // Null signals success to Compile; otherwise only the text of the first entry is
         // returned.
         if (results.Errors.Count <= 0)
            return null;

         return results.Errors[0].ErrorText;
      }
   }
}
