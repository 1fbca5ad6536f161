/*
 * Offers and applies quick fixes for an undeclared identifier in KRL code. ProvideResolutions
 * branches on whether the result's path is a dat file. A dat-file result gets one declaration-list
 * fix. A source-file result gets an optional "make candidate global" fix, a declare-in-source fix
 * and, when the module has a dat file, a declare-in-dat fix, each declare fix possibly carrying a
 * signal child. Solve dispatches on the resolution's class: an UndeclaredResolution infers a type
 * by walking the syntax tree upward from the reference, then inserts an AvalonEdit snippet at a
 * computed line through the refactoring manager; a candidate resolution rewrites the candidate's
 * declaration line as global.
 */
namespace BelneVel.Editors.Krl.Analysers
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Windows;

   using global::BelneVel.Editors.Common.Contracts;
   using global::BelneVel.Editors.Common.Refactoring;
   using global::BelneVel.Editors.Krl.QuickFix;
   using global::BelneVel.Krl2;
   using global::BelneVel.Krl2.Analysers;
   using global::BelneVel.Krl2.Contracts;
   using global::BelneVel.Krl2.ObjectModel;

   using Snippets = global::ICSharpCode.AvalonEdit.Snippets;

   /// <summary>
   /// Provides quick fixes for the UndeclaredId error.
   /// </summary>
   [AnalyserId("UndeclaredId")]
   public class UndeclaredIdQuickFixResolver : QuickFixResolverBase
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="UndeclaredIdQuickFixResolver"/> class.
      /// </summary>
      /// <param name="refactoringManager">
      /// The refactoring manager.
      /// </param>
      public UndeclaredIdQuickFixResolver(IRefactoringManager refactoringManager)
         : base(refactoringManager)
      {
      }

      /// <summary>
      /// Provides a list of quick fixes for the specified <paramref name="result"/>.
      /// </summary>
      /// <param name="result">
      /// The result.
      /// </param>
      /// <returns>
      /// The list of <see cref="Resolution"/> objects.
      /// </returns>
      public override IList<Resolution> ProvideResolutions(AnalyserResult result)
      {
         // The file kind decides the fixes on offer: a dat-file result can only be declared in its
         // own declaration list, while source-file results get the richer set built from the
         // identifier reference.
         return result.Path.IsDatFile() ? ProvideDatFileResolutions(result) : ProvideSourceFileResolutions(result);
      }

      /// <summary>
      /// Tries to solve the error associated with the specified <see cref="Resolution"/>.
      /// </summary>
      /// <param name="resolution">
      /// The resolution.
      /// </param>
      /// <returns>
      /// <b>True</b> if the problem could be solved, <b>false</b> otherwise.
      /// </returns>
      public override bool Solve(Resolution resolution)
      {
         // Both a parent resolution and its signal child are UndeclaredResolution instances,
         // differing only in Type, so both arrive here.
         if (resolution is UndeclaredResolution undeclaredResolution)
         {
            // Dat-file results skip type inference and the "IdReference" lookup;
            // SolveInDeclarationList builds an array declaration from the symbol's references
            // instead.
            if (resolution.Result.Path.IsDatFile())
            {
               return SolveInDeclarationList(undeclaredResolution);
            }
            // The analyser must have stored the reference under "IdReference"; if the stored value
            // is not an identifier reference, the fix reports failure.
            IKrlIdentifierReference undeclaredReference = resolution.Result.Userdata["IdReference"] as IKrlIdentifierReference;
            if (undeclaredReference is null)
            {
               return false;
            }
            // Inference runs once for both variables and signals and may yield DataType.Unknown,
            // which is still passed on to the snippet builders.
            IKrlDataType requiredType = GetRequiredType(undeclaredReference);

            // Where chooses the insertion strategy: ".dat" reads the declaration list from the
            // result's user data, anything else reads the enclosing function.
            int insertionLine = GetInsertionLine(undeclaredResolution);
            // The comparison ignores case, and any Type other than "signal" falls through to a
            // variable declaration.
            if (undeclaredResolution.Type.Equals("signal", StringComparison.CurrentCultureIgnoreCase))
            {
               // Where doubles as the file extension appended to the module path, so the same
               // value selects both the insertion line and the target file.
               CreateSignal(undeclaredReference, requiredType, insertionLine, undeclaredResolution.Where);
               return true;
            }
            CreateVariable(undeclaredReference, requiredType, insertionLine, undeclaredResolution.Where);
            return true;
         }
         // This fix does not declare anything new; it promotes the existing declaration found by
         // the analyser.
         if (resolution is UndeclaredWithCandidateResolution candidateResolution)
         {
            IKrlDeclarationWithModifiers candidate = candidateResolution.Candidate;
            AnalyserResult result = resolution.Result;
            // The candidate's whole line is replaced by its KRL text regenerated with the global
            // modifier, so the edit lands in the candidate's own file, not in the file of the
            // error.
            var change = new ReplaceLineChange(candidate.GetPath(), candidate.Line, candidate.MakeGlobal(true).ToKrl(), true);
            // The empty change touches no text; it records the error's own line so the compound
            // change also covers the place where the error was reported.
            var doneChange = new EmptyChange(result.Path) { InvolvedLines = new LineSpan(result.Line, result.Line) };
            var compoundChange = new List<ChangeBase> { change, doneChange };
            // Both changes are submitted in one call so they are applied as a single list rather
            // than as two separate edits.
            RefactoringManager.MakeChanges(compoundChange, false, true, true);
            return true;
         }
         // Resolutions of any other class are not handled by this resolver.
         return false;
      }

      /// <summary>
      /// Reached only when the other operand's type is unknown. Ordering comparisons imply a
      /// numeric operand and yield Int, e.g. "x &gt; 5"; every other operator, including equality,
      /// yields Bool.
      /// </summary>
      private static IKrlDataType ComputeTypeFromOperator(IKrlExpression expression)
      {
         var operatorType = expression.Operator.OperatorType;
         switch (operatorType)
         {
            case EqualityOperatorType.LessThan:
            case EqualityOperatorType.GreaterThan:
            case EqualityOperatorType.LessThanEqual:
            case EqualityOperatorType.GreaterThanEqual:
               return BaseDataType.Int;
            default:
               return BaseDataType.Bool;
         }
      }

      /// <summary>
      /// Only a term whose parent is a negation node is inspected; any other parent gives Unknown
      /// and false.
      /// </summary>
      private static bool TryComputeDataType(IKrlTerm term, out IKrlDataType requiredType)
      {
         if (term.Parent is IKrlNegation negation
             && TryComputeData(negation, out requiredType))
         {
            return true;
         }

         requiredType = DataType.Unknown;
         return false;
      }

      /// <summary>
      /// Climbs the expression precedence chain negation, unary, multiplication, addition, logical,
      /// expression, stopping at the first level that fixes the type. A level with a single operand
      /// passes control upward; a level with several operands decides. For example, in "a * x" the
      /// type of "a" is returned, and in "-x" Int is returned.
      /// </summary>
      private static bool TryComputeData(IKrlNegation negation, out IKrlDataType requiredType)
      {
         requiredType = DataType.Unknown;
         // The innermost operator, the last in the list, is NOT, so the operand must be boolean.
         if (negation.Operators.Count > 0 && negation.Operators.Last().Type == UnaryOperatorType.Negation)
         {
            // only bool is possible.
            requiredType = BaseDataType.Bool;
            return true;
         }

         IKrlNode parent = negation.Parent;
         if (parent is IKrlUnary uni)
         {
            // Any sign such as a leading minus implies a number; Int is chosen even though real
            // would also accept a sign.
            if (uni.Signs.Count > 0)
            {
               // only numeric types can have signs
               requiredType = BaseDataType.Int;
               return true;
            }

            parent = uni.Parent;
            if (parent is IKrlMultiplication mul)
            {
               // In a product the sibling factor supplies the type; FirstOrDefault compares by
               // reference, so it returns the first operand that is not this one.
               if (mul.Operands.Count > 1)
               {
                  // take type of another term of the multiplication
                  IKrlUnary anotherTerm = mul.Operands.FirstOrDefault(u => u != uni);
                  if (anotherTerm != null)
                  {
                     requiredType = anotherTerm.GetDataType();
                     return true;
                  }
               }
               else
               {
                  // A product with one factor carries no information, so the search moves up to
                  // the sum containing it.
                  parent = mul.Parent;
                  if (parent is IKrlAddition add)
                  {
                     if (add.Operands.Count > 1)
                     {
                        // take type of another term of the addition
                        IKrlMultiplication anotherMul = add.Operands.FirstOrDefault(m => m != mul);
                        if (anotherMul != null)
                        {
                           requiredType = anotherMul.GetDataType();
                           return true;
                        }
                     }
                     else
                     {
                        // A single-term sum is likewise transparent, so the search continues to
                        // the logical level.
                        parent = add.Parent;
                        if (parent is IKrlLogicalExpression logical)
                        {
                           // Several operands at this level mean AND/OR style joining, which only
                           // accepts booleans.
                           if (logical.Operands.Count > 1)
                           {
                              // only bool type allowed
                              requiredType = BaseDataType.Bool;
                              return true;
                           }

                           parent = logical.Parent;
                           // When the reference is on the right of a binary expression, the left
                           // side supplies the type, e.g. "a == x" gives the type of "a". When
                           // there is no right operand, the expression is a bare condition and
                           // Bool is chosen.
                           if (parent is IKrlExpression expression)
                           {
                              if (logical == expression.RightOperand)
                              {
                                 // take type of left operand
                                 requiredType = expression.LeftOperand.GetDataType();
                                 return true;
                              }

                              // only allowed for IF, WHILE or UNTIL statements
                              if (expression.RightOperand == null)
                              {
                                 // only bool type allowed
                                 requiredType = BaseDataType.Bool;
                                 return true;
                              }
                           }
                        }
                     }
                  }
               }
            }
         }

         // Any shape not matched above, including a left-hand operand with a right side present,
         // leaves Unknown and returns false.
         return false;
      }

      /// <summary>
      /// Infers the type only when the reference is the target of an assignment, taking it from the
      /// assigned expression.
      /// </summary>
      private static bool TryComputeTypeFromAssignment(IKrlIdentifierReference idReference, out IKrlDataType resultingType)
      {
         IKrlAssignment assignment = idReference.GetParentNode<IKrlAssignment>();
         if (assignment != null && idReference.Equals(assignment.IdReference))
         {
            // Success is reported here even if the type is unknown, as long as the expression is
            // not an aggregate, so GetRequiredType then returns Unknown without trying its later
            // heuristics.
            resultingType = assignment.Expression.GetResultingType();
            if (!resultingType.IsUnknown() || !assignment.Expression.TryGetAggregate(out var aggregate))
            {
               return true;
            }

            // we are not able to detect user defined data types,
            // try to determine the struct manually
            var validStructs = idReference.GetVisibleStrucDeclarations();
            // For an aggregate value, the first visible struct declaration that accepts it wins,
            // so the enumeration order of the visible declarations decides between structs that
            // are both compatible.
            foreach (var strucDeclaration in validStructs)
            {
               if (strucDeclaration.IsAssignableFrom(aggregate))
               {
                  // we found a struct
                  resultingType = new CustomDataType(strucDeclaration.Name, KnownCustomTypes.Struc);
                  return true;
               }
            }
         }

         // Reached when the reference is not the assignment target, or an aggregate matches no
         // visible struct.
         resultingType = DataType.Unknown;
         return false;
      }

      /// <summary>
      /// Adds the dat-file declaration fix and, as its child, a signal variant. Unlike the
      /// source-file variant, the signal child is added without checking the inferred type.
      /// </summary>
      private void AddDatFileResolutions(
         AnalyserResult result,
         IKrlIdentifierReference idReference,
         IList<Resolution> resolutions)
      {
         // construct a variable/signal declaration statement

         // resolution: place it in the declaration list
         if (!DeclarationListAvailable(idReference))
         {
            // there is no declaration list, so we cannot declare it
            return;
         }

         // Where is ".dat", which later routes insertion to the declaration list and the module's
         // dat file.
         var declInfo = new UndeclaredResolution(this, result, Editors.Properties.Resources.DeclareInDatFile, ".dat");
         resolutions.Add(declInfo);

         var signalInfo = new UndeclaredResolution(this, result, string.Format(Editors.Properties.Resources.CreateSignalInDatfile, idReference.Name), ".dat") { Type = "signal" };
         declInfo.ChildResolutions.Add(signalInfo);
      }

      private void AddSourceFileResolutions(AnalyserResult result, IKrlIdentifierReference idReference, List<Resolution> resolutions)
      {
         // The extension of the file holding the reference, e.g. ".src", becomes Where, so the
         // declaration lands in that same file.
         string extension = Path.GetExtension(idReference.GetPath());

         var declInfo = new UndeclaredResolution(this, result, Editors.Properties.Resources.DeclareInSourceFile, extension);
         resolutions.Add(declInfo);

         // The signal child appears only when inference yields Bool or Int.
         if (CanCreateSignal(idReference))
         {
            // child resolution: modify the variable declaration resolution to a signal declaration
            var signalInfo = new UndeclaredResolution(this, result, string.Format(Editors.Properties.Resources.CreateSignal, idReference.Name), extension) { Type = "signal" };
            declInfo.ChildResolutions.Add(signalInfo);
         }
      }

      /// <summary>
      /// Runs full type inference, so a name guess also counts, e.g. "iCount" gives Int and
      /// qualifies, while an Unknown result does not.
      /// </summary>
      private bool CanCreateSignal(IKrlIdentifierReference idReference)
      {
         IKrlDataType requiredType = GetRequiredType(idReference);

         // signals may only be bool or int
         return requiredType.IsBool() || requiredType.IsInt();
      }

      /// <summary>
      /// Builds "   DECL &lt;type&gt; name[count]" with the type editable and the caret placed
      /// right after the closing bracket.
      /// </summary>
      private Snippets.Snippet CreateArraySnippet(string type, string name, int count)
      {
         var snippet = new Snippets.Snippet();
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "   DECL " });
         snippet.Elements.Add(new Snippets.SnippetReplaceableTextElement { Text = type });
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = " " + name + "[" + count + "]" });
         snippet.Elements.Add(new Snippets.SnippetCaretElement());
         snippet.Elements.Add(new Snippets.SnippetSelectionElement());
         return snippet;
      }

      /// <summary>
      /// Builds a signal snippet and inserts it using the same routing as a variable.
      /// </summary>
      private void CreateSignal(IKrlIdentifierReference undeclaredReference, IKrlDataType requiredType, int insertionLine, string extension)
      {
         Snippets.Snippet snippet = CreateSignalSnippet(requiredType, undeclaredReference.Name);
         InsertSnippet(undeclaredReference, snippet, insertionLine, extension);
      }

      /// <summary>
      /// For an Int signal named "sig" the text reads "   SIGNAL sig $OUT[1] TO $OUT[2]"; OUT, 1
      /// and 2 are editable. A Bool signal stops after "$OUT[1]".
      /// </summary>
      private Snippets.Snippet CreateSignalSnippet(IKrlDataType type, string name)
      {
         var snippet = new Snippets.Snippet();
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "   SIGNAL " });
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = name });
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = " $" });
         var outName = new Snippets.SnippetReplaceableTextElement { Text = "OUT" };
         snippet.Elements.Add(outName);
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "[" });
         snippet.Elements.Add(new Snippets.SnippetReplaceableTextElement { Text = "1" });
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "]" });

         // bool signals have no "to" expression
         if (!type.Equals(BaseDataType.Bool))
         {
            // The second port name is bound to the first editable name, so renaming OUT in the
            // snippet updates both occurrences.
            snippet.Elements.Add(new Snippets.SnippetTextElement { Text = " TO $" });
            snippet.Elements.Add(new Snippets.SnippetBoundElement { TargetElement = outName });
            snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "[" });
            snippet.Elements.Add(new Snippets.SnippetReplaceableTextElement { Text = "2" });
            snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "]" });
         }

         return snippet;
      }

      /// <summary>
      /// Custom types, which include detected structs, get a "DECL" prefix; base types get only the
      /// indentation, e.g. "   INT count" when the type name is INT. The type name is editable so
      /// the user can correct a guess.
      /// </summary>
      private Snippets.Snippet CreateSnippet(IKrlDataType type, string name)
      {
         var snippet = new Snippets.Snippet();

         if (type is CustomDataType)
         {
            // structure
            snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "   DECL " });
         }
         else
         {
            snippet.Elements.Add(new Snippets.SnippetTextElement { Text = "   " });
         }

         snippet.Elements.Add(new Snippets.SnippetReplaceableTextElement { Text = type.GetName() });
         snippet.Elements.Add(new Snippets.SnippetTextElement { Text = " " + name });
         snippet.Elements.Add(new Snippets.SnippetCaretElement());
         snippet.Elements.Add(new Snippets.SnippetSelectionElement());
         return snippet;
      }

      /// <summary>
      /// Builds a variable snippet from the inferred type and inserts it using the same routing as
      /// a signal.
      /// </summary>
      private void CreateVariable(IKrlIdentifierReference undeclaredReference, IKrlDataType requiredType, int insertionLine, string extension)
      {
         Snippets.Snippet snippet = CreateSnippet(requiredType, undeclaredReference.Name);
         InsertSnippet(undeclaredReference, snippet, insertionLine, extension);
      }

      /// <summary>
      /// Inserts the snippet at column 0 of insertionLine in the target file, activating that file
      /// first when it is not the one currently being edited.
      /// </summary>
      private void InsertSnippet(IKrlIdentifierReference undeclaredReference, Snippets.Snippet snippet, int insertionLine, string extension)
      {
         // if the module is not opened: open it and insert the snippet
         // after activation
         string currentPath = RefactoringManager.CurrentContext<IRefactoringContext>().Path;
         // The target path is the module path plus the extension held in Where, e.g. the module's
         // dat file for ".dat".
         string path = undeclaredReference.Module.Path + extension;
         var change = new InsertSnippetChange(path, insertionLine, 0, snippet);
         // Paths are compared ignoring case; a match means the snippet goes straight into the
         // active editor.
         if (string.Equals(path, currentPath, StringComparison.InvariantCultureIgnoreCase))
         {
            RefactoringManager.MakeChange(change);
         }
         else
         {
            // open the other module first
            RefactoringManager.MakeChange(new ActivateChange(path, false));
            // After the snippet is completed, the previously active module is brought back.
            change.AfterInsertionCompleted = () =>
            {
               // enable the old module again
               RefactoringManager.MakeChange(new ActivateChange(currentPath, true));
            };

            // The change is issued only after its callback is set, so the callback is in place
            // when the insertion finishes.
            RefactoringManager.MakeChange(change);
         }
      }

      /// <summary>
      /// False when the reference has no module or the module has no dat file.
      /// </summary>
      private bool DeclarationListAvailable(IKrlIdentifierReference idReference)
      {
         return idReference.Module?.HasDatFile() ?? false;
      }

      /// <summary>
      /// Returns the position of the first argument that is a plain identifier with the same name,
      /// ignoring case, or -1. Every argument counts toward the position, e.g. "foo(1, x)" gives 1
      /// for "x".
      /// </summary>
      private int FindArgumentIndex(IEnumerable<IKrlExpression> arguments, IKrlIdentifierReference idReference)
      {
         int index = 0;
         foreach (var argNode in arguments)
         {
            if (argNode.TryGetIdentifierReference(out var argument)
                && idReference.Name.Equals(argument.Name, StringComparison.InvariantCultureIgnoreCase))
            {
               return index;
            }
            ++index;
         }

         return -1;
      }

      /// <summary>
      /// Searches only the functions of the call's own module source file, taking the first whose
      /// name matches ignoring case; functions in other modules are not found here.
      /// </summary>
      private IKrlFunction FindCandidate(IKrlCall call)
      {
         return call.Module.SourceFile.GetFunctions().FirstOrDefault(f =>
            f.Name.Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase));
      }

      /// <summary>
      /// The exact string ".dat" selects the declaration-list path; any other Where is treated as a
      /// function in a source file.
      /// </summary>
      private int GetInsertionLine(UndeclaredResolution resolution)
      {
         if (resolution.Where == ".dat")
         {
            return GetInsertionLine((IDeclarationList)resolution.Result.Userdata["DeclarationList"]);
         }
         return GetInsertionLine((IKrlFunction)resolution.Result.Userdata["Function"]);
      }

      /// <summary>
      /// Prefers the line of the end fold whose text contains "USER EXT", ignoring case, so the
      /// insertion lands just inside the fold. Failing that, it uses the line after such a fold's
      /// start, and otherwise the line after the list's own start.
      /// </summary>
      private int GetInsertionLine(IDeclarationList declarationList)
      {
         var userEndFold = declarationList.OfType<IKrlEndFold>().FirstOrDefault(f => f.Value?.ToUpperInvariant().Contains("USER EXT") == true);
         if (userEndFold != null)
         {
            return userEndFold.Line;
         }

         var firstFold = declarationList.OfType<IKrlFold>().FirstOrDefault(f => f.Value?.ToUpperInvariant().Contains("USER EXT") == true);
         if (firstFold != null)
         {
            return firstFold.Line + 1;
         }

         return declarationList.Line + 1;
      }

      private int GetInsertionLine(IKrlFunction function)
      {
         // find the last declaration line
         IKrlDeclaration lastDeclaration = null;
         foreach (var statement in function.Statements)
         {
            if (statement is IKrlDeclaration decl)
            {
               lastDeclaration = decl;
            }
            else if (!(statement is IKrlEmptyLine))
            {
               break;
            }
         }

         if (lastDeclaration is null)
         {
            return function.Line + 1;
         }

         return lastDeclaration.Line + 1;
      }

      /// <summary>
      /// Returns the opposite side only when the reference is itself a whole operand; a reference
      /// nested deeper, or a missing right side, gives null.
      /// </summary>
      private IKrlLogicalExpression GetOtherOperand(IKrlExpression expression, IKrlIdentifierReference idReference)
      {
         if (expression.LeftOperand.TryGetIdentifierReference(out var identifier)
             && idReference.Equals(identifier))
         {
            return expression.RightOperand;
         }

         if (expression.RightOperand != null &&
             expression.RightOperand.TryGetIdentifierReference(out identifier)
             && idReference.Equals(identifier))
         {
            return expression.LeftOperand;
         }

         return null;
      }

      /// <summary>
      /// The heuristics are tried in a fixed order and the first success wins, so IF, REPEAT and
      /// WHILE are consulted only when there is no enclosing binary expression. A name guess is the
      /// final fallback.
      /// </summary>
      private IKrlDataType GetRequiredType(IKrlIdentifierReference idReference)
      {
         if (idReference.Parent is IKrlTerm parent
             && TryComputeDataType(parent, out var requiredType))
         {
            return requiredType;
         }

         if (TryComputeTypeFromAssignment(idReference, out var resultingType))
         {
            return resultingType;
         }

         if (TryComputeDataTypeFromCall(idReference, out var type))
         {
            return type;
         }

         IKrlExpression expression = idReference.GetParentNode<IKrlExpression>();
         if (expression != null)
         {
            return GetTypeFromExpression(expression, idReference);
         }

         if (idReference.GetParentNode<IKrlIf>() != null)
         {
            // probably a boolean
            return BaseDataType.Bool;
         }

         if (idReference.GetParentNode<IKrlRepeat>() != null)
         {
            // guess: until <boolean>
            return BaseDataType.Bool;
         }

         if (idReference.GetParentNode<IKrlWhile>() != null)
         {
            // while <boolean> do
            return BaseDataType.Bool;
         }

         // Only a reference inside a RETURN statement within a function takes that function's
         // declared return type.
         var function = idReference.GetParentNode<IKrlReturn>()?.GetParentNode<IKrlFunction>();
         if (function != null)
         {
            // return value
            return function.ReturnType;
         }

         // guess the type based on the name
         return GuessTypeFromName(idReference);
      }

      /// <summary>
      /// A known type of the opposite operand wins; otherwise the operator decides between Int and
      /// Bool.
      /// </summary>
      private IKrlDataType GetTypeFromExpression(IKrlExpression expression, IKrlIdentifierReference idReference)
      {
         var otherONdOperand = GetOtherOperand(expression, idReference);
         if (otherONdOperand != null)
         {
            var type = otherONdOperand.GetDataType();
            if (!type.IsUnknown())
            {
               return type;
            }
         }

         return ComputeTypeFromOperator(expression);
      }

      /// <summary>
      /// Relies on prefix naming conventions, and the checks run in order, so "isReady" gives Bool
      /// before the "i" rule could give Int. Examples: "index" gives Int, "bDone" Bool, "count"
      /// Char, "rSpeed" Real, and "speed" Unknown.
      /// </summary>
      private IKrlDataType GuessTypeFromName(IKrlIdentifierReference idReference)
      {
         string name = idReference.Name.ToLowerInvariant();
         if (name.StartsWith("is") || name.StartsWith("contains"))
         {
            return BaseDataType.Bool;
         }

         if (name.StartsWith("i"))
         {
            return BaseDataType.Int;
         }

         if (name.StartsWith("b"))
         {
            return BaseDataType.Bool;
         }

         if (name.StartsWith("c"))
         {
            return BaseDataType.Char;
         }

         if (name.StartsWith("r"))
         {
            return BaseDataType.Real;
         }

         return DataType.Unknown;
      }

      /// <summary>
      /// True when the reference sits inside a parameter definition, or when its identifier matches
      /// a parameter of the enclosing function.
      /// </summary>
      private bool IsUndeclaredFunctionParameter(IKrlIdentifierReference identifier)
      {
         if (identifier.GetParentNode<IKrlParameterDefinition>() != null)
         {
            // it is the name defining the parameter itself
            return true;
         }

         foreach (var parameter in identifier.GetParentNode<IKrlFunction>().ParameterDefinitions)
         {
            if (parameter.Id == identifier.Identifier)
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// A dat-file result gets its single fix only if the flagged node is an identifier; otherwise
      /// the list stays empty.
      /// </summary>
      private IList<Resolution> ProvideDatFileResolutions(AnalyserResult result)
      {
         var list = new List<Resolution>();

         if (result.Node is IKrlIdentifier)
         {
            list.Add(new UndeclaredResolution(this, result, Editors.Properties.Resources.DeclareInDatFile, ".dat"));
         }

         return list;
      }

      /// <summary>
      /// Builds the ordered fix list for a source file: candidate promotion first, then the
      /// source-file declaration, then the dat-file declaration.
      /// </summary>
      private IList<Resolution> ProvideSourceFileResolutions(AnalyserResult result)
      {
         // try to get the id reference
         if (!result.TryGetNode<IKrlIdentifierReference>(out var idReference))
         {
            // Without an identifier reference on the result, nothing can be offered.
            return Array.Empty<Resolution>();
         }

         // A parameter with no declared type gets one dedicated fix targeting ".src", and no other
         // fixes are listed.
         if (IsUndeclaredFunctionParameter(idReference))
         {
            // special case: unspecified parameter type
            // if the expression contains of just the function name, the module needs to be a dat file to declare it.
            // if the there is a called function candidate it is the candidate function, otherwise the signature cannot
            // be determined.
            var fnc = new UndeclaredResolution(this, result, Editors.Properties.Resources.DeclareFunctionParameter, ".src");
            return new Resolution[] { fnc };
         }

         var list = new List<Resolution>();

         // A candidate is present only when the analyser stored one under "Candidate"; its
         // promotion fix is listed first.
         if (result.TryGet<IKrlDeclarationWithModifiers>("Candidate", out var candidate))
         {
            // start with case 3 / 4
            var caseResolution = new UndeclaredWithCandidateResolution(this, result, string.Format(Editors.Properties.Resources.MakeCandidateGlobal, candidate.Module.Name));
            caseResolution.Candidate = candidate;
            list.Add(caseResolution);
         }

         // Both helpers append to the same list, so the order of these two calls fixes the order
         // of the fixes shown.
         AddSourceFileResolutions(result, idReference, list);

         AddDatFileResolutions(result, idReference, list);

         return list;
      }

      private bool SolveInDeclarationList(UndeclaredResolution solution)
      {
         IKrlIdentifier identifier = solution.Result.Node as IKrlIdentifier;
         IDeclarationList declarationList = identifier?.GetParentNode<IDeclarationList>();
         if (declarationList == null)
         {
            return false;
         }

         if (declarationList.SymbolTable.TryGetSymbol(identifier.Name, out var symbol))
         {
            // A symbol without references gives no size or position, so nothing is inserted.
            if (symbol.References.Count > 0)
            {
               int line = symbol.References.Min(x => x.Line);
               // The first reference must sit inside an array initialization; otherwise the
               // element type cannot be read and the fix fails.
               var node = symbol.References.First().GetParentNode<IKrlArrayInitialization>();
               if (node == null)
               {
                  return false;
               }

               var dataType = node.Constant.GetDataType().GetName();
               Snippets.Snippet snippet = CreateArraySnippet(dataType, identifier.Name, symbol.References.Count);
               var change = new InsertSnippetChange(solution.Result.Path, line, 0, snippet);
               RefactoringManager.MakeChange(change);
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Copies the type of the matching parameter of the called function, when the reference is
      /// passed as an argument in a call.
      /// </summary>
      private bool TryComputeDataTypeFromCall(IKrlIdentifierReference idReference, out IKrlDataType type)
      {
         type = null;

         // maybe it is a function parameter, then we can mimic its type
         var call = idReference.GetParentNode<IKrlCall>();
         if (call is null)
         {
            return false;
         }

         int position = FindArgumentIndex(call.Arguments, idReference);
         if (position < 0)
         {
            // cannot find the argument that references the
            // undeclared variable
            return false;
         }

         var target = FindCandidate(call);
         if (target is null)
         {
            return false;
         }

         // An argument position beyond the function's parameter list gives no type.
         if (target.ParameterDefinitions.Count > position)
         {
            type = target.ParameterDefinitions[position].Type;
            return true;
         }

         // Type is still null at this point, so this always returns false.
         return type != null;
      }
      /// <summary>
      /// An undeclared variable/signal resolution.
      /// </summary>
      public class UndeclaredResolution : Resolution
      {
         /// <summary>
         /// Initializes a new instance of the <see cref="UndeclaredResolution"/> class.
         /// </summary>
         /// <param name="owner">
         /// The owner.
         /// </param>
         /// <param name="result">
         /// The result.
         /// </param>
         /// <param name="text">
         /// The text.
         /// </param>
         /// <param name="where">
         /// The where.
         /// </param>
         public UndeclaredResolution(IQuickFixResolver owner, AnalyserResult result, string text, string where)
             : base(owner, where, result, text)
         {
            // Type defaults to "variable"; signal resolutions override it with an object
            // initializer after construction.
            Where = where;
            Type = "variable";
         }

         /// <summary>
         /// Gets or sets the kind of declaration to create, either <c>variable</c> or <c>signal</c>.
         /// </summary>
         public string Type { get; set; }

         /// <summary>
         /// Gets or sets the target file to create the variable. Either <c>.src</c> or <c>.dat</c>.
         /// </summary>
         public string Where { get; set; }
      }

      /// <summary>
      /// A resolution that converts the existing local declaration of a candidate
      /// to a global declaration.
      /// </summary>
      public class UndeclaredWithCandidateResolution : Resolution
      {
         /// <summary>
         /// Initializes a new instance of the <see cref="UndeclaredWithCandidateResolution"/> class.
         /// </summary>
         /// <param name="owner">
         /// The owner.
         /// </param>
         /// <param name="result">
         /// The result.
         /// </param>
         /// <param name="text">
         /// The text.
         /// </param>
         public UndeclaredWithCandidateResolution(IQuickFixResolver owner, AnalyserResult result, string text)
             : base(owner, "UndeclaredWithCandidateResolution", result, text)
         {
         }

         /// <summary>
         /// Gets or sets the candidate for the undeclared variable.
         /// </summary>
         public IKrlDeclarationWithModifiers Candidate { get; set; }
      }
   }
}
