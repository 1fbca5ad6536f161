/*
 * Turns KRL DOM objects into KRL source text by overriding the per-node hooks of KRLGenerator.
 * Statements and expressions are written to CurrentOutput, while module start and end text and
 * variable declaration statements go to the OutputData writer, and the module end also writes to
 * OutputSource. Block statements such as methods, folds, IF and SWITCH write their opening
 * keyword, hand their child statements back to GenerateStatements, then write the closing keyword,
 * so nesting comes from recursion. Type names from .NET are mapped to KRL base types, and a static
 * table groups reserved words by length.
 */
using System;

using BelneVel.KrcFileLib;
using BelneVel.KrcFileLib.Code.KRLDOM;
using System.CodeDom.Compiler;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>
	/// Provides KRL code generation logic for the <see cref='BelneVel.KrcFileLib.Code.KRLDOM.KRLObject'/> elements.
	/// </summary>
	internal class KRLGeneratorImplementation : KRLGenerator
	{
		/// <summary>
		/// Internal, so instances are created only inside this assembly.
		/// </summary>
		internal KRLGeneratorImplementation()
		{
		}

        protected override string CreateValidIdentifier(string value)
        {
            return null;
        }

        /// <summary>
        /// The snippet text is written verbatim on its own line, with no checks or escaping.
        /// </summary>
        protected override void GenerateSnippetMember(KRLSnippetTypeMember e)
		{

			 CurrentOutput.WriteLine(e.Text);
		}

		/// <summary>
		/// Writes one member variable; the output depends on whether the current type is a module,
		/// an enum or a struct.
		/// </summary>
		protected override void GenerateVariable(KRLMemberVariable e)
		{
			// Access modifiers are written only for module-level variables.
			if (this.IsCurrentModule) 
			{
				this.OutputMemberAccessModifier(e.Attributes);
			}
			// Enum members are written as bare names with no type, initializer or line break, so
			// the enum stays on one line.
			if (this.IsCurrentEnum)
			{
				this.CurrentOutput.Write(e.Name); 
				// This return also skips the line break below, even when the enum is written
				// inside a module.
				return;
			}

			this.OutputTypeNamePair(e);
			// Struct fields get type and name only; initializers and element assignments are not
			// written inside a STRUC.
			if (!IsCurrentStruct)
			{
				// Only a scalar takes an inline initializer; an array variable goes to the else
				// branch even if it has an InitExpression.
				if ((e.Type.ArrayRank == 0) && (e.InitExpression != null)) 
				{
					CurrentOutput.Write(" = ");
					this.GenerateExpression(e.InitExpression);
				}
				else if (e.ArrayElementAssignments.Count > 0)
				{
					// Element assignments are written only when the variable is not a scalar with
					// an initializer.
					GenerateElementAssignStatements(e.ArrayElementAssignments);
				}
			}
			// Each module variable ends its own line; inside other types the caller decides where
			// lines end.
			if (IsCurrentModule) {
				this.CurrentOutput.WriteLine(""); 
			}
		}

		/// <summary>
		/// A null Text writes only "; ", because string formatting turns a null argument into
		/// nothing.
		/// </summary>
		protected override void GenerateComment(KRLComment e)
		{
			this.CurrentOutput.WriteLine("; {0}", e.Text); 
		}

		/// <summary>
		/// Emits DEF for a procedure or DEFFCT with the return type name for a function, then the
		/// parameter list, the declarations, the body and the matching END or ENDFCT.
		/// </summary>
		protected override void GenerateMethod(KRLMemberMethod e, KRLTypeDeclaration c)
		{
			this.OutputMemberAccessModifier(e.Attributes);
			// A null ReturnType selects DEF; any non-null type selects DEFFCT, for example "DEFFCT
			// INT Sum(".
			if (e.ReturnType == null)
			{
				CurrentOutput.Write("DEF ");
			}
			else
			{
				CurrentOutput.Write("DEFFCT ");
				CurrentOutput.Write(e.ReturnType.TypeName);
				CurrentOutput.Write(" "); 
			}

			CurrentOutput.Write(e.Name); 
			CurrentOutput.Write("(");
			this.OutputParameters(e.Parameters); 

			this.CurrentOutput.WriteLine(")");

			// Parameter declarations are written one indent level deeper; the level is restored
			// before the body so body indentation is unchanged.
			++this.Indent;
			OutputParameterDeclarations(e.Parameters);
			--this.Indent;
			
			this.GenerateStatements(e.Statements); 
			// Uses the same null test as the header, so DEF always pairs with END and DEFFCT with
			// ENDFCT.
			if (e.ReturnType == null)
			{
				this.CurrentOutput.WriteLine("END");
			}
			else
			{
				this.CurrentOutput.WriteLine("ENDFCT");
			}
						
		}

		/// <summary>
		/// With no data writer set, nothing is written for the module start.
		/// </summary>
		protected override void GenerateModuleStart(KRLModule e)
		{
			if (OutputData != null)
			{
				OutputData.WriteLine("DEFDAT {0}", e.Name); 
			}
		}

		protected override void GenerateModuleEnd(KRLModule e)
		{
			if (this.OutputData != null)
			{
				// Write rather than WriteLine, so ENDDAT is not followed by a line break.
				OutputData.Write("ENDDAT");
			}
			if (this.OutputSource != null)
			{
				// The source writer gets "; ENDFOLD" at module end, independently of whether a
				// data writer exists.
				OutputSource.Write("; ENDFOLD"); 
			}
		}

		/// <summary>
		/// Writes "ENUM name " or "STRUC name "; a type that is neither writes only the name and a
		/// space.
		/// </summary>
		protected override void GenerateTypeStart(KRLSimpleTypeDeclaration e)
		{
			if (e.IsEnum)
			{
				CurrentOutput.Write("ENUM ");
			}
			else if (e.IsStruct)
			{
				CurrentOutput.Write("STRUC "); 
			}
			CurrentOutput.Write(e.Name);
			CurrentOutput.Write(" ");
		}

		/// <summary>
		/// Ends the line only for enums and structs, matching the keywords written by
		/// GenerateTypeStart.
		/// </summary>
		protected override void GenerateTypeEnd(KRLSimpleTypeDeclaration e)
		{
			if (e.IsEnum)
			{
				this.CurrentOutput.WriteLine(""); 
			}
			else if (e.IsStruct)
			{
				this.CurrentOutput.WriteLine("");
			}
		}

		protected override void GenerateAssignStatement(KRLAssignStatement e)
		{
		}

		protected override void GenerateCodeMethodReturnStatement(KRLCodeMethodReturnStatement stm)
		{
		}

		/// <summary>
		/// For example, a fold titled Init with one statement gives ";FOLD Init", the statement,
		/// then ";ENDFOLD".
		/// </summary>
		protected override void GenerateFoldStatement(KRLFoldStatement stm)
		{
			CurrentOutput.Write(";FOLD ");
			CurrentOutput.WriteLine(stm.FoldTitel);
			GenerateStatements(stm.Statements);
			CurrentOutput.WriteLine(";ENDFOLD");
		}

		protected override void GenerateConditionStatement(KRLConditionStatement stm)
		{
			this.CurrentOutput.Write("IF ");
			this.GenerateExpression(stm.Condition);
			this.CurrentOutput.WriteLine(" THEN");
			this.GenerateStatements(stm.TrueStatements);
			// ELSE is written only when there are false statements, so an empty false branch gives
			// plain IF ... THEN ... ENDIF.
			if (stm.FalseStatements.Count > 0)
			{
				this.CurrentOutput.WriteLine("ELSE"); 
				this.GenerateStatements(stm.FalseStatements);
			}
			this.CurrentOutput.WriteLine("ENDIF");
		}

		protected override void GenerateExpressionStatement(KRLExpressionStatement stm)
		{
		}

		/// <summary>
		/// For example, label Loop1 writes "GOTO Loop1"; GenerateLabelStatement writes the matching
		/// "Loop1:".
		/// </summary>
		protected override void GenerateGotoStatement(KRLGotoStatement stm)
		{
			CurrentOutput.WriteLine("GOTO {0}", stm.Label); 
		}

		protected override void GenerateIterationStatement(KRLIterationStatement stm)
		{
		}

		protected override void GenerateLabelStatement(KRLLabelStatement stm)
		{
			CurrentOutput.WriteLine("{0}:", stm.Label); 
		}

		/// <summary>
		/// The return expression is written without parentheses, then the line is ended.
		/// </summary>
		protected override void GenerateMethodReturnStatement(KRLMethodReturnStatement stm)
		{
			CurrentOutput.Write("RETURN "); 
			GenerateExpression(stm.Expression);
			CurrentOutput.WriteLine(); 
		}

		/// <summary>
		/// DEFAULT is always written, even when DefaultStatements is empty; each case inside writes
		/// its own CASE line.
		/// </summary>
		protected override void GenerateSwitchStatement(KRLSwitchStatement stm)
		{
			CurrentOutput.Write("SWITCH "); 
			GenerateExpression(stm.Selection);
			CurrentOutput.WriteLine();
			GenerateStatements(stm.CaseStatements);
			CurrentOutput.WriteLine("DEFAULT");
			GenerateStatements(stm.DefaultStatements);
			CurrentOutput.WriteLine("ENDSWITCH");
		}

		/// <summary>
		/// A case writes no closing keyword; its block ends at the next CASE, DEFAULT or ENDSWITCH
		/// written by the switch.
		/// </summary>
		protected override void GenerateCaseStatement(KRLCaseStatement stm)
		{
			CurrentOutput.Write("CASE "); 
			OutputCaseConstants(stm.CaseConstants);
			CurrentOutput.WriteLine();

			GenerateStatements(stm.Statements);
		}

		/// <summary>
		/// The DECL text goes to OutputData, not to CurrentOutput, whatever output is current.
		/// </summary>
		protected override void GenerateVariableDeclarationStatement(KRLVariableDeclarationStatement stm)
		{
			OutputData.Write("DECL ");
			OutputData.Write(stm.Type.TypeName);
			OutputData.Write(" ");
			OutputData.Write(stm.Name);			
			// For example, type INT, name Count and init 0 give "DECL INT Count = 0".
			if (stm.InitExpression != null)
			{
				OutputData.Write(" = ");
				GenerateExpression(stm.InitExpression);
			}
			OutputData.WriteLine();	}

		protected override void GenerateArgumentRefereneExpression(KRLArgumentRefereneExpression e)
		{
		}

		/// <summary>
		/// Writes the target and then its indices, for example a variable Pos with index 3 gives
		/// Pos followed by the dimension text.
		/// </summary>
		protected override void GenerateArrayIndexerExpression(KRLArrayIndexerExpression e)
		{
			GenerateExpression(e.TargetObject);
			OutputVariableDimension(e.Indices); 
		}

		/// <summary>
		/// Every binary expression is wrapped in parentheses, so nesting keeps its grouping: a + (b
		/// * c) becomes "(a + (b * c))".
		/// </summary>
		protected override void GenerateBinaryOperatorExpression(KRLBinaryOperatorExpression e)
		{
			CurrentOutput.Write("(");
			GenerateExpression(e.Left);
			CurrentOutput.Write(" ");
			OutputOperator(e.Operator);
			CurrentOutput.Write(" ");
			GenerateExpression(e.Right);
			CurrentOutput.Write(")"); 
		}

		/// <summary>
		/// No parentheses are added, so the operand's own output sets the grouping.
		/// </summary>
		protected override void GenerateUnaryOperatorExpression(KRLUnaryOperatorExpression e)
		{
			OutputUnaryOperator(e.Operator);
			GenerateExpression(e.Right);
		}

		/// <summary>
		/// A null Method makes the getter return an empty reference, which writes an empty name, so
		/// only "(" and the arguments appear.
		/// </summary>
		protected override void GenerateMethodInvokeExpression(KRLMethodInvokeExpression e)
		{
			GenerateMethodReferenceExpression(e.Method);
			CurrentOutput.Write("(");
			OutputExpressionList(e.Parameters); 
			CurrentOutput.Write(")");
		}

		/// <summary>
		/// Only the method name is written; TargetObject is not output.
		/// </summary>
		protected override void GenerateMethodReferenceExpression(KRLMethodReferenceExpression e)
		{
			CurrentOutput.Write(e.MethodName);
		}

		protected override void GenerateSnippetExpression(KRLSnippetExpression e)
		{
			CurrentOutput.Write(e.Text);
		}

		protected override void GenerateTypeReferenceExpression(KRLTypeReferenceExpression e)
		{
		}

		/// <summary>
		/// A null name reads back as an empty string, so nothing is written.
		/// </summary>
		protected override void GenerateVariableRefereneExpression(KRLVariableRefereneExpression e)
		{
			CurrentOutput.Write(e.VariabledName); 
		}

		/// <summary>
		/// Wraps the value in double quotes without changing its content, for example abc becomes
		/// "abc".
		/// </summary>
		protected override string QuoteSnippetString(string value)
		{
			return string.Format("\"{0}\"", value); 
		}

		protected override string GetTypeOutput(KRLTypeReference typeRef)
		{
			return GetBaseTypeOutput(typeRef.TypeName);
		}

		/// <summary>
		/// Maps .NET type names to KRL base types, comparing with ignoreCase set, so "system.int32"
		/// also gives INT; Int16, Int32 and Int64 all give INT, Single and Double give REAL, and
		/// any other name is returned as escaped.
		/// </summary>
		private string GetBaseTypeOutput(string baseType)
		{
			String sTmp; 
			sTmp = CreateEscapedIdentifier(baseType); 
			// An empty escaped name skips the mapping and is returned as is.
			if (sTmp.Length > 0) {
				if (String.Compare(sTmp, "System.Int16", true) == 0) {
					sTmp = "INT"; 
				} else if (String.Compare(sTmp, "System.Int32", true) == 0) {
					sTmp = "INT"; 
				} else if (String.Compare(sTmp, "System.Int64", true) == 0) {
					sTmp = "INT";
				} else if (String.Compare(sTmp, "System.String", true) == 0) {
					sTmp = "CHAR[]"; 
				} else if (String.Compare(sTmp, "System.Boolean", true) == 0) {
					sTmp = "BOOL";
				} else if (String.Compare(sTmp, "System.Char", true) == 0) {
					sTmp = "CHAR"; 
				} else if (String.Compare(sTmp, "System.Single", true) == 0) {
					sTmp = "REAL"; 
				} else if (String.Compare(sTmp, "System.Double", true) == 0) {
					sTmp = "REAL"; 
				} 
			}
			return sTmp; 
		}

		/// <summary>
		/// Reserved words grouped by length: keywords[n] holds the words of n + 1 characters, and
		/// keywords[0] is empty.
		/// </summary>
		private static string[][] keywords; 

		static KRLGeneratorImplementation()
		{
			keywords = new string[9][];
			// No one-character keywords exist, so the first group is an empty array.
			keywords[0] = new string[0]; 

			// Two-character words.
			string[] keywords1 = new string[6]; 
			keywords1[0] = "DO"; 
			keywords1[1] = "CA"; 
			keywords1[2] = "IN"; 
			keywords1[3] = "IF"; 
			keywords1[4] = "OR"; 
			keywords1[5] = "TO"; 

			keywords[1] = keywords1; 

			string[] keywords2 = new string[15];

			keywords2[0] = "ADD"; 
			keywords2[1] = "DEF"; 
			keywords2[2] = "DIR"; 
			keywords2[3] = "END"; 
			keywords2[4] = "EXT";  
			keywords2[5] = "FOR"; 
			keywords2[6] = "GET"; 
			keywords2[7] = "INT"; 
			keywords2[8] = "LIN"; 
			keywords2[9] = "NOT";
			keywords2[10] = "OUT";  
			keywords2[11] = "POS"; 
			keywords2[12] = "PTP"; 
			keywords2[13] = "RUN"; 
			keywords2[14] = "SEC"; 

			keywords[2] = keywords2; 

			string[] keywords3 = new string[29];

			keywords3[0] = "ANIN"; 
			keywords3[1] = "AXIS"; 
			keywords3[2] = "B_OR"; 
			keywords3[3] = "BOOL"; 
			keywords3[4] = "CASE"; 
			keywords3[5] = "CIRC"; 
			keywords3[6] = "CHAR"; 
			keywords3[7] = "COPY"; 
			keywords3[8] = "DECL"; 
			keywords3[9] = "EDIT";
			keywords3[10] = "ELSE"; 
			keywords3[11] = "ENUM";  
			keywords3[12] = "EXIT"; 
			keywords3[13] = "EXOR"; 
			keywords3[14] = "FIND"; 
			keywords3[15] = "GOTO"; 
			keywords3[16] = "HALT"; 
			keywords3[17] = "LINK"; 
			keywords3[18] = "LOOP"; 
			keywords3[19] = "MOVE";
			keywords3[20] = "OPEN"; 
			keywords3[21] = "REAL"; 
			keywords3[22] = "RSYS"; 
			keywords3[23] = "SHOW"; 
			keywords3[24] = "STOP"; 
			keywords3[25] = "TRUE"; 
			keywords3[26] = "THEN"; 
			keywords3[27] = "WAIT"; 
			keywords3[28] = "WHEN";

			keywords[3] = keywords3;

			string[] keywords4 = new string[24];

			keywords4[0] = "ANOUT"; 
			keywords4[1] = "B_AND"; 
			keywords4[2] = "B_NOT"; 
			keywords4[3] = "BRAKE"; 
			keywords4[4] = "BREAK"; 
			keywords4[5] = "C_DIS"; 
			keywords4[6] = "C_ORI"; 
			keywords4[7] = "C_PTP"; 
			keywords4[8] = "C_VEL"; 
			keywords4[9] = "CLOSE";
			keywords4[10] = "DELAY"; 
			keywords4[11] = "DIGIN";  
			keywords4[12] = "DRIFT"; 
			keywords4[13] = "ENDIF"; 
			keywords4[14] = "ERASE"; 
			keywords4[15] = "FALSE"; 
			keywords4[16] = "FRAME"; 
			keywords4[17] = "PRINT"; 
			keywords4[18] = "PULSE"; 
			keywords4[19] = "RESET";
			keywords4[20] = "START"; 
			keywords4[21] = "STRUC"; 
			keywords4[22] = "UNTIL"; 
			keywords4[23] = "WHILE"; 

			keywords[4] = keywords4;

			string[] keywords5 = new string[22];

			keywords5[0] = "ADJUST"; 
			keywords5[1] = "B_EXOR"; 
			keywords5[2] = "CANCEL"; 
			keywords5[3] = "DEFDAT"; 
			keywords5[4] = "DEFFCT";  
			keywords5[5] = "DELETE"; 
			keywords5[6] = "ENDDAT"; 
			keywords5[7] = "ENDFCT"; 
			keywords5[8] = "ENDFOR"; 
			keywords5[9] = "EXTFCT";
			keywords5[10] = "IMPORT"; 
			keywords5[11] = "INSERT";  
			keywords5[12] = "PUBLIC"; 
			keywords5[13] = "REPEAT"; 
			keywords5[14] = "RENAME"; 
			keywords5[15] = "RESUME"; 
			keywords5[16] = "RETURN"; 
			keywords5[17] = "SIGNAL"; 
			keywords5[18] = "SWITCH"; 
			keywords5[19] = "SYNACT";
			keywords5[20] = "UNLINK"; 
			keywords5[21] = "UPLOAD"; 
			keywords[5] = keywords5;

			string[] keywords6 = new string[12];
			keywords6[0] = "ANALYSE"; 
			keywords6[1] = "CHANNEL"; 
			keywords6[2] = "CONFIRM"; 
			keywords6[3] = "DEFAULT"; 
			keywords6[4] = "ENDEDIT";  
			keywords6[5] = "ENDINST"; 
			keywords6[6] = "ENDLOOP"; 
			keywords6[7] = "INSTALL"; 
			keywords6[8] = "LIN_REL"; 
			keywords6[9] = "MOVEOFF";
			keywords6[10] = "PTP_REL"; 
			keywords6[11] = "XCHANGE"; 
			keywords[6] = keywords6;

			string[] keywords7 = new string[5];

			keywords7[0] = "CIRC_REL"; 
			keywords7[1] = "CONTINUE"; 
			keywords7[2] = "DOWNLOAD"; 
			keywords7[3] = "ENDWHILE";
			keywords7[4] = "STARTOFF"; 
			keywords[7] = keywords7;

			string[] keywords8 = new string[3];
			keywords8[0] = "CALIBRATE"; 
			keywords8[1] = "INTERRUPT"; 
			keywords8[2] = "ENDSWITCH"; 

			keywords[8] = keywords8;
		}
	}
}
