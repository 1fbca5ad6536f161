/*
 * Turns a KRL DOM into KRL text over two indented writers, one for the source part and one for the
 * data part. Each public entry point calls Begin to wrap the caller's writers and pick the
 * options, runs one walk, and calls End in a finally block, which flushes both writers and clears
 * the per-run fields. The walk dispatches on the runtime type of each module member, statement and
 * expression. It switches currentOutput between the two writers by the part an element belongs to
 * and leaves the KRL text of most elements to the abstract methods. The protected Output helpers
 * write the pieces those methods share, such as access words, dimensions, parameter lists and
 * operators.
 */
using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;

using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>
	/// Walks a KRL DOM and writes it as KRL: the source part (methods, statements) goes to the source writer,
	/// the data part (DEFDAT, declarations, ENUM/STRUC) to the data writer. The KRL text of each element is
	/// written by the derived generator.
	/// </summary>
	public abstract class KRLGenerator
	{
		/// <summary>
		/// Wraps the caller's source writer for the current run; Begin sets it and End clears it.
		/// </summary>
		private IndentedTextWriter outputSource;
		/// <summary>
		/// Wraps the caller's data writer for the current run; it stays null for expression runs,
		/// which pass no data writer.
		/// </summary>
		private IndentedTextWriter outputData;
		/// <summary>
		/// The writer every element and helper writes to; it points at outputSource or outputData
		/// and is switched per member and around each declaration statement.
		/// </summary>
		private IndentedTextWriter currentOutput;
		/// <summary>
		/// The module, ENUM or STRUC whose members are being written; the IsCurrent properties read
		/// it, and GenerateType saves and restores it around a nested type.
		/// </summary>
		private KRLTypeDeclaration currentType;
		/// <summary>
		/// The member being written; OutputMemberAccessModifier reads it to tell methods from
		/// variables, and it is null outside GenerateTypeMember.
		/// </summary>
		private KRLTypeMember currentMember;
		/// <summary>
		/// Options of the current run; Begin replaces a null argument with default options, so this
		/// is not null while a run is on.
		/// </summary>
		private KRLGeneratorOptions options;

		#region Output state

		/// <summary>
		/// The writer the current element goes to.
		/// </summary>
		protected IndentedTextWriter CurrentOutput
		{
			get { return this.currentOutput; }
		}

		/// <summary>
		/// The writer of the data list (.dat); null when none was given.
		/// </summary>
		protected IndentedTextWriter OutputData
		{
			get { return this.outputData; }
		}

		/// <summary>
		/// The writer of the source (.src); null when none was given.
		/// </summary>
		protected IndentedTextWriter OutputSource
		{
			get { return this.outputSource; }
		}

		/// <summary>
		/// The indent level of the current writer.
		/// </summary>
		protected int Indent
		{
			// Works only during a run, since End sets currentOutput to null; the level belongs to
			// whichever writer is current, not to both.
			get { return this.currentOutput.Indent; }
			set { this.currentOutput.Indent = value; }
		}

		/// <summary>
		/// True while the members of a module are written.
		/// </summary>
		protected bool IsCurrentModule
		{
			// The three checks go by currentType, which GenerateType points at a nested ENUM or
			// STRUC while its members are written, so a derived GenerateVariable can tell a STRUC
			// field from a module variable.
			get { return this.currentType != null && this.currentType.IsModule; }
		}

		/// <summary>
		/// True while the members of an ENUM are written.
		/// </summary>
		protected bool IsCurrentEnum
		{
			get { return this.currentType != null && this.currentType.IsEnum; }
		}

		/// <summary>
		/// True while the members of a STRUC are written.
		/// </summary>
		protected bool IsCurrentStruct
		{
			get { return this.currentType != null && this.currentType.IsStruct; }
		}

		protected KRLGeneratorOptions Options
		{
			get { return this.options; }
		}

		#endregion

		#region Entry points

		/// <summary>
		/// Writes a module: its data part to <paramref name="dataWriter"/>, its source part to <paramref name="sourceWriter"/>.
		/// </summary>
		public void GenerateCodeFromModule(KRLModule e, TextWriter dataWriter, TextWriter sourceWriter, KRLGeneratorOptions o)
		{
			this.Begin(dataWriter, sourceWriter, o);
			try
			{
				this.GenerateModule(e);
			}
			finally
			{
				// End runs even when the walk throws, so a failed run leaves no writer, type or
				// member behind in the fields.
				this.End();
			}
		}

		/// <summary>
		/// Writes one statement: declarations to <paramref name="dataWriter"/>, everything else to <paramref name="sourceWriter"/>.
		/// </summary>
		public void GenerateCodeFromStatement(KRLStatement e, TextWriter dataWriter, TextWriter sourceWriter, KRLGeneratorOptions o)
		{
			this.Begin(dataWriter, sourceWriter, o);
			try
			{
				// GenerateStatement sends a declaration statement to the data writer and any other
				// statement to the source writer.
				this.GenerateStatement(e);
			}
			finally
			{
				this.End();
			}
		}

		/// <summary>
		/// Writes one expression to <paramref name="writer"/>.
		/// </summary>
		public void GenerateCodeFromExpression(KRLExpression e, TextWriter writer, KRLGeneratorOptions o)
		{
			// The single writer is passed as the source writer, so Begin makes it the current
			// writer and leaves outputData null.
			this.Begin(null, writer, o);
			try
			{
				this.GenerateExpression(e);
			}
			finally
			{
				this.End();
			}
		}

		private void Begin(TextWriter dataWriter, TextWriter sourceWriter, KRLGeneratorOptions o)
		{
			this.options = o ?? new KRLGeneratorOptions();
			// Each run wraps the caller's writers anew with the indent string of the options, so
			// indent levels start at zero every run.
			this.outputData = dataWriter == null ? null : new IndentedTextWriter(dataWriter, this.options.IndentString);
			this.outputSource = sourceWriter == null ? null : new IndentedTextWriter(sourceWriter, this.options.IndentString);
			// The source writer is the starting target; with only a data writer the current writer
			// falls back to it, and with neither it is null.
			this.currentOutput = this.outputSource ?? this.outputData;
			this.currentType = null;
			this.currentMember = null;
		}

		private void End()
		{
			// Flushing passes the buffered text on to the caller's writers; they are neither
			// closed nor disposed here.
			if (this.outputData != null)
			{
				this.outputData.Flush();
			}
			if (this.outputSource != null)
			{
				this.outputSource.Flush();
			}
			// Clearing the fields leaves Indent and the helpers without a writer outside a run.
			this.outputData = null;
			this.outputSource = null;
			this.currentOutput = null;
			this.currentType = null;
			this.currentMember = null;
		}

		#endregion

		#region Modules and members

		private void GenerateModule(KRLModule e)
		{
			// A snippet module goes verbatim to the source only: no header, no module start or
			// end, and nothing reaches the data writer.
			KRLSnippetModule snippet = e as KRLSnippetModule;
			if (snippet != null)
			{
				if (this.outputSource != null)
				{
					this.outputSource.Write(snippet.Text);
				}
				return;
			}

			// The header goes to the source, and to the data list too only when the module
			// HasData, so both files can start with the same header.
			if (this.outputSource != null && e.Header != null)
			{
				this.outputSource.Write(e.Header.Text);
			}
			if (this.outputData != null && e.HasData && e.Header != null)
			{
				this.outputData.Write(e.Header.Text);
			}

			// currentType is set before GenerateModuleStart so a derived start method already sees
			// IsCurrentModule as true.
			this.currentType = e;
			this.GenerateModuleStart(e);
			// Only the data writer is indented here, one level inside the data list; indentation
			// of the source part is left to the derived methods.
			if (this.outputData != null)
			{
				this.outputData.Indent++;
			}
			foreach (KRLTypeMember member in e.Members)
			{
				this.GenerateTypeMember(member, e);
			}
			if (this.outputData != null)
			{
				this.outputData.Indent--;
			}
			// GenerateTypeMember leaves currentOutput on the last member's writer, or null when
			// that part was not asked for. Resetting it here makes the module end go to the
			// source, e.g. after a last variable member it would otherwise go to the data writer.
			this.currentOutput = this.outputSource ?? this.outputData;
			this.GenerateModuleEnd(e);
			this.currentType = null;
		}

		private void GenerateTypeMember(KRLTypeMember member, KRLTypeDeclaration type)
		{
			// Set before anything is written so the helpers called for this member see it.
			this.currentMember = member;
			// IsDataMember picks the part: data members go to the data writer, the rest to the
			// source writer.
			this.currentOutput = member.IsDataMember ? this.outputData : this.outputSource;
			if (this.currentOutput == null)
			{
				// the part this member belongs to is not asked for
				return;
			}

			// Comments go to the member's own writer before the member, so they stay above it in
			// the same file.
			foreach (KRLCommentStatement comment in member.Comments)
			{
				this.GenerateComment(comment.Comment);
			}

			// Only these four member kinds are written; a member of any other kind gets its
			// comments and nothing else, with no exception.
			if (member is KRLMemberMethod)
			{
				this.GenerateMethod((KRLMemberMethod)member, type);
			}
			else if (member is KRLMemberVariable)
			{
				this.GenerateVariable((KRLMemberVariable)member);
			}
			else if (member is KRLSnippetTypeMember)
			{
				this.GenerateSnippetMember((KRLSnippetTypeMember)member);
			}
			else if (member is KRLSimpleTypeDeclaration)
			{
				this.GenerateType((KRLSimpleTypeDeclaration)member);
			}
			// Cleared so access words written outside a member are not given the method forms.
			this.currentMember = null;
		}

		private void GenerateType(KRLSimpleTypeDeclaration e)
		{
			// GenerateTypeStart runs while currentType still names the outer type and
			// GenerateTypeEnd after it is restored, so only the members see the inner type.
			KRLTypeDeclaration outer = this.currentType;
			this.GenerateTypeStart(e);
			this.currentType = e;
			bool first = true;
			// Members are written on one line with ", " between them; a variable goes through
			// GenerateVariable, any other member by its name alone, e.g. an ENUM with A, B and C
			// gives "A, B, C" between start and end.
			foreach (KRLTypeMember member in e.Members)
			{
				if (!first)
				{
					this.currentOutput.Write(", ");
				}
				first = false;
				KRLMemberVariable variable = member as KRLMemberVariable;
				if (variable != null)
				{
					this.GenerateVariable(variable);
				}
				else
				{
					this.currentOutput.Write(member.Name);
				}
			}
			// Restoring the outer type keeps IsCurrentModule true for the module members that
			// follow a nested STRUC or ENUM.
			this.currentType = outer;
			this.GenerateTypeEnd(e);
		}

		#endregion

		#region Statements

		/// <summary>
		/// Writes each statement of <paramref name="stms"/> one indent level deeper.
		/// </summary>
		protected void GenerateStatements(KRLStatementCollection stms)
		{
			// The level is changed on the current writer, so the whole block must be written to
			// one writer; a declaration statement switches writer only for its own call.
			this.Indent++;
			foreach (KRLStatement stm in stms)
			{
				this.GenerateStatement(stm);
			}
			this.Indent--;
		}

		protected void GenerateStatement(KRLStatement e)
		{
			// The first matching check wins, so a statement class derived from a listed one is
			// handled under whichever of its types comes first.
			if (e is KRLFoldStatement)
			{
				this.GenerateFoldStatement((KRLFoldStatement)e);
			}
			else if (e is KRLVariableDeclarationStatement)
			{
				// A declaration belongs to the data list, its initial value included.
				IndentedTextWriter output = this.currentOutput;
				// Restoring the saved writer after the call sends the statements that follow back
				// to where the block was being written.
				this.currentOutput = this.outputData;
				this.GenerateVariableDeclarationStatement((KRLVariableDeclarationStatement)e);
				this.currentOutput = output;
			}
			else if (e is KRLAssignStatement)
			{
				this.GenerateAssignStatement((KRLAssignStatement)e);
			}
			else if (e is KRLArrayElementAssignStatement)
			{
				this.GenerateArrayElementAssignStatement((KRLArrayElementAssignStatement)e);
			}
			else if (e is KRLCodeMethodReturnStatement)
			{
				this.GenerateCodeMethodReturnStatement((KRLCodeMethodReturnStatement)e);
			}
			else if (e is KRLMethodReturnStatement)
			{
				this.GenerateMethodReturnStatement((KRLMethodReturnStatement)e);
			}
			else if (e is KRLConditionStatement)
			{
				this.GenerateConditionStatement((KRLConditionStatement)e);
			}
			else if (e is KRLExpressionStatement)
			{
				this.GenerateExpressionStatement((KRLExpressionStatement)e);
			}
			else if (e is KRLGotoStatement)
			{
				this.GenerateGotoStatement((KRLGotoStatement)e);
			}
			else if (e is KRLIterationStatement)
			{
				this.GenerateIterationStatement((KRLIterationStatement)e);
			}
			else if (e is KRLLabelStatement)
			{
				this.GenerateLabelStatement((KRLLabelStatement)e);
			}
			else if (e is KRLSwitchStatement)
			{
				this.GenerateSwitchStatement((KRLSwitchStatement)e);
			}
			else if (e is KRLCaseStatement)
			{
				this.GenerateCaseStatement((KRLCaseStatement)e);
			}
			else if (e is KRLCommentStatement)
			{
				this.GenerateComment(((KRLCommentStatement)e).Comment);
			}
			else if (e is KRLSnippetStatement)
			{
				// The snippet text is written as its own line, as given.
				this.currentOutput.WriteLine(((KRLSnippetStatement)e).Text);
			}
			else
			{
				// A statement of any other type is rejected, not skipped.
				throw new ArgumentException("Unknown KRL statement: " + e.GetType().FullName, "e");
			}
		}

		private void GenerateArrayElementAssignStatement(KRLArrayElementAssignStatement e)
		{
			// As a statement the element assignment ends its own line, e.g. "A[1]=5" followed by a
			// line break.
			this.GenerateExpression(e.Left);
			this.currentOutput.Write("=");
			this.GenerateExpression(e.Right);
			this.currentOutput.WriteLine();
		}

		/// <summary>
		/// Writes the element initialisations of an array declaration, one per line, e.g. <c>A[1]=5</c>.
		/// </summary>
		protected void GenerateElementAssignStatements(KRLArrayElementAssignStatementCollection stms)
		{
			// Here the line break comes before each element, so the first starts below the
			// declaration and the last leaves the line open, e.g. elements A[1]=5 and A[2]=6 give
			// a break, "A[1]=5", a break, "A[2]=6".
			foreach (KRLArrayElementAssignStatement stm in stms)
			{
				this.currentOutput.WriteLine();
				this.GenerateExpression(stm.Left);
				this.currentOutput.Write("=");
				this.GenerateExpression(stm.Right);
			}
		}

		#endregion

		#region Expressions

		protected void GenerateExpression(KRLExpression e)
		{
			// A null expression writes nothing, so optional parts such as a missing initial value
			// can be passed without a check.
			if (e == null)
			{
				return;
			}
			if (e is KRLBinaryOperatorExpression)
			{
				this.GenerateBinaryOperatorExpression((KRLBinaryOperatorExpression)e);
			}
			else if (e is KRLUnaryOperatorExpression)
			{
				this.GenerateUnaryOperatorExpression((KRLUnaryOperatorExpression)e);
			}
			else if (e is KRLArrayIndexerExpression)
			{
				this.GenerateArrayIndexerExpression((KRLArrayIndexerExpression)e);
			}
			else if (e is KRLArgumentRefereneExpression)
			{
				this.GenerateArgumentRefereneExpression((KRLArgumentRefereneExpression)e);
			}
			else if (e is KRLMethodInvokeExpression)
			{
				this.GenerateMethodInvokeExpression((KRLMethodInvokeExpression)e);
			}
			else if (e is KRLMethodReferenceExpression)
			{
				this.GenerateMethodReferenceExpression((KRLMethodReferenceExpression)e);
			}
			else if (e is KRLSnippetExpression)
			{
				this.GenerateSnippetExpression((KRLSnippetExpression)e);
			}
			else if (e is KRLTypeReferenceExpression)
			{
				this.GenerateTypeReferenceExpression((KRLTypeReferenceExpression)e);
			}
			else if (e is KRLVariableRefereneExpression)
			{
				this.GenerateVariableRefereneExpression((KRLVariableRefereneExpression)e);
			}
			else if (e is KRLPrimitiveExpression)
			{
				this.GeneratePrimitiveExpression((KRLPrimitiveExpression)e);
			}
			else if (e is KRLParameterDeclarationExpression)
			{
				// A parameter declaration is written as TYPE NAME with no direction;
				// OutputParameters writes the NAME:IN form of method heads.
				KRLParameterDeclarationExpression p = (KRLParameterDeclarationExpression)e;
				this.currentOutput.Write(this.GetTypeOutput(p.Type));
				this.currentOutput.Write(" ");
				this.currentOutput.Write(p.Name);
			}
			else
			{
				throw new ArgumentException("Unknown KRL expression: " + e.GetType().FullName, "e");
			}
		}

		/// <summary>
		/// Writes a constant as KRL: TRUE/FALSE, numbers with a decimal point, strings quoted, characters in single quotes.
		/// </summary>
		protected virtual void GeneratePrimitiveExpression(KRLPrimitiveExpression e)
		{
			object value = e.Value;
			if (value == null)
			{
				return;
			}
			// Strings are quoted by the derived QuoteSnippetString, so escaping rules live there.
			if (value is string)
			{
				this.currentOutput.Write(this.QuoteSnippetString((string)value));
			}
			else if (value is char)
			{
				// A character is put between single quotes as it is, with no escaping.
				this.currentOutput.Write("'" + value + "'");
			}
			else if (value is bool)
			{
				this.currentOutput.Write((bool)value ? "TRUE" : "FALSE");
			}
			else if (value is IFormattable)
			{
				// The invariant culture keeps a point as the decimal separator whatever the
				// thread's culture, e.g. the double 0.5 gives "0.5" and never "0,5".
				this.currentOutput.Write(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
			}
			else
			{
				this.currentOutput.Write(value.ToString());
			}
		}

		#endregion

		#region Output helpers

		/// <summary>
		/// Writes the KRL access words of a member: a variable of a data list is declared with DECL (GLOBAL), a
		/// method is GLOBAL when global; EXT declares an external one.
		/// </summary>
		protected void OutputMemberAccessModifier(MemberAttributes attributes)
		{
			// Whether the member is a method comes from currentMember, so outside
			// GenerateTypeMember the variable forms are used; e.g. Global writes "GLOBAL " for a
			// method and "DECL GLOBAL " for a variable.
			bool method = this.currentMember is KRLMemberMethod;
			// Any attribute value other than these three writes nothing.
			switch (attributes)
			{
				case MemberAttributes.Public:
					if (!method)
					{
						this.currentOutput.Write("DECL ");
					}
					break;
				case MemberAttributes.Global:
					this.currentOutput.Write(method ? "GLOBAL " : "DECL GLOBAL ");
					break;
				case MemberAttributes.Extern:
					this.currentOutput.Write("EXT ");
					break;
			}
		}

		/// <summary>
		/// Writes <c>TYPE NAME</c> of a variable, with its dimensions when it is an array.
		/// </summary>
		protected void OutputTypeNamePair(KRLMemberVariable e)
		{
			this.currentOutput.Write(this.GetTypeOutput(e.Type));
			this.currentOutput.Write(" ");
			this.currentOutput.Write(e.Name);
			// Dimensions on the variable win over those of its type; the type's are used only when
			// its ArrayRank is above zero and it lists dimensions, e.g. expressions 2 and 3 give
			// NAME[2,3] after the type.
			if (e.Dimensions.Count > 0)
			{
				this.OutputVariableDimension(e.Dimensions);
			}
			else if (e.Type != null && e.Type.ArrayRank > 0 && e.Type.Dimensions.Count > 0)
			{
				this.OutputVariableDimension(e.Type.Dimensions);
			}
		}

		/// <summary>
		/// Writes the parameter list of a method head, e.g. <c>A:IN, B:OUT</c>.
		/// </summary>
		protected void OutputParameters(KRLParameterDeclarationExpressionCollection parameters)
		{
			bool first = true;
			foreach (KRLParameterDeclarationExpression p in parameters)
			{
				if (!first)
				{
					this.currentOutput.Write(", ");
				}
				first = false;
				this.currentOutput.Write(p.Name);
				// A direction other than In and Out adds no suffix, e.g. three parameters give
				// "A:IN, B:OUT, C".
				switch (p.Direction)
				{
					case FieldDirections.In:
						this.currentOutput.Write(":IN");
						break;
					case FieldDirections.Out:
						this.currentOutput.Write(":OUT");
						break;
				}
			}
		}

		/// <summary>
		/// Writes the declarations of the parameters below the method head, one <c>DECL TYPE NAME</c> a line.
		/// </summary>
		protected void OutputParameterDeclarations(KRLParameterDeclarationExpressionCollection parameters)
		{
			foreach (KRLParameterDeclarationExpression p in parameters)
			{
				// A parameter marked NoDeclaration still appears in the head but gets no DECL line
				// here.
				if (p.NoDeclaration)
				{
					continue;
				}
				this.currentOutput.Write("DECL ");
				this.currentOutput.Write(this.GetTypeOutput(p.Type));
				this.currentOutput.Write(" ");
				this.currentOutput.WriteLine(p.Name);
			}
		}

		protected void OutputCaseConstants(KRLExpressionCollection constants)
		{
			this.OutputExpressionList(constants);
		}

		protected void OutputExpressionList(KRLExpressionCollection expressions)
		{
			bool first = true;
			foreach (KRLExpression e in expressions)
			{
				if (!first)
				{
					this.currentOutput.Write(", ");
				}
				first = false;
				this.GenerateExpression(e);
			}
		}

		/// <summary>
		/// Writes array dimensions or indices, e.g. <c>[2,3]</c>.
		/// </summary>
		protected void OutputVariableDimension(KRLExpressionCollection dimensions)
		{
			this.currentOutput.Write("[");
			bool first = true;
			foreach (KRLExpression e in dimensions)
			{
				if (!first)
				{
					// Dimensions are joined with "," and no space, unlike OutputExpressionList,
					// which uses ", ".
					this.currentOutput.Write(",");
				}
				first = false;
				this.GenerateExpression(e);
			}
			this.currentOutput.Write("]");
		}

		protected void OutputOperator(KRLCodeBinaryOperatorType op)
		{
			switch (op)
			{
				// Each operator maps to its KRL spelling, e.g. Inequality to "<>" and
				// Concatenation to ":"; an operator not listed writes nothing.
				case KRLCodeBinaryOperatorType.Equality: this.currentOutput.Write("=="); break;
				case KRLCodeBinaryOperatorType.Inequality: this.currentOutput.Write("<>"); break;
				case KRLCodeBinaryOperatorType.LessThan: this.currentOutput.Write("<"); break;
				case KRLCodeBinaryOperatorType.LessThanOrEqual: this.currentOutput.Write("<="); break;
				case KRLCodeBinaryOperatorType.GreaterThan: this.currentOutput.Write(">"); break;
				case KRLCodeBinaryOperatorType.GreaterThanOrEqual: this.currentOutput.Write(">="); break;
				case KRLCodeBinaryOperatorType.BooleanOr: this.currentOutput.Write("OR"); break;
				case KRLCodeBinaryOperatorType.BitwiseOr: this.currentOutput.Write("B_OR"); break;
				case KRLCodeBinaryOperatorType.BooleanExOr: this.currentOutput.Write("EXOR"); break;
				case KRLCodeBinaryOperatorType.BitwiseExOr: this.currentOutput.Write("B_EXOR"); break;
				case KRLCodeBinaryOperatorType.BooleanAnd: this.currentOutput.Write("AND"); break;
				case KRLCodeBinaryOperatorType.BitwiseAnd: this.currentOutput.Write("B_AND"); break;
				case KRLCodeBinaryOperatorType.Add: this.currentOutput.Write("+"); break;
				case KRLCodeBinaryOperatorType.Subtract: this.currentOutput.Write("-"); break;
				case KRLCodeBinaryOperatorType.Multiply: this.currentOutput.Write("*"); break;
				case KRLCodeBinaryOperatorType.Divide: this.currentOutput.Write("/"); break;
				case KRLCodeBinaryOperatorType.Concatenation: this.currentOutput.Write(":"); break;
			}
		}

		protected void OutputUnaryOperator(KRLCodeUnaryOperatorType op)
		{
			switch (op)
			{
				// The word operators carry a trailing space so they stay apart from their operand,
				// e.g. "NOT A", while the signs attach directly, e.g. "-A".
				case KRLCodeUnaryOperatorType.Add: this.currentOutput.Write("+"); break;
				case KRLCodeUnaryOperatorType.Subtract: this.currentOutput.Write("-"); break;
				case KRLCodeUnaryOperatorType.BooleanNot: this.currentOutput.Write("NOT "); break;
				case KRLCodeUnaryOperatorType.BitwiseNot: this.currentOutput.Write("B_NOT "); break;
			}
		}

		/// <summary>
		/// KRL names need no escaping: the name as given, an empty one for null.
		/// </summary>
		protected virtual string CreateEscapedIdentifier(string value)
		{
			return value ?? string.Empty;
		}

		#endregion

		#region Written by the derived generator

		/// <summary>
		/// These derived methods are called after the base has pointed CurrentOutput at the right
		/// part, so text written to CurrentOutput lands in the source or data list as the walk
		/// decided.
		/// </summary>
		protected abstract string CreateValidIdentifier(string value);
		protected abstract string QuoteSnippetString(string value);
		protected abstract string GetTypeOutput(KRLTypeReference typeRef);

		protected abstract void GenerateSnippetMember(KRLSnippetTypeMember e);
		protected abstract void GenerateVariable(KRLMemberVariable e);
		protected abstract void GenerateComment(KRLComment e);
		protected abstract void GenerateMethod(KRLMemberMethod e, KRLTypeDeclaration c);
		protected abstract void GenerateModuleStart(KRLModule e);
		protected abstract void GenerateModuleEnd(KRLModule e);
		protected abstract void GenerateTypeStart(KRLSimpleTypeDeclaration e);
		protected abstract void GenerateTypeEnd(KRLSimpleTypeDeclaration e);

		/// <summary>
		/// A derived statement method can write a nested block with GenerateStatements, which
		/// indents it one level and dispatches each statement again.
		/// </summary>
		protected abstract void GenerateAssignStatement(KRLAssignStatement e);
		protected abstract void GenerateCodeMethodReturnStatement(KRLCodeMethodReturnStatement stm);
		protected abstract void GenerateFoldStatement(KRLFoldStatement stm);
		protected abstract void GenerateConditionStatement(KRLConditionStatement stm);
		protected abstract void GenerateExpressionStatement(KRLExpressionStatement stm);
		protected abstract void GenerateGotoStatement(KRLGotoStatement stm);
		protected abstract void GenerateIterationStatement(KRLIterationStatement stm);
		protected abstract void GenerateLabelStatement(KRLLabelStatement stm);
		protected abstract void GenerateMethodReturnStatement(KRLMethodReturnStatement stm);
		protected abstract void GenerateSwitchStatement(KRLSwitchStatement stm);
		protected abstract void GenerateCaseStatement(KRLCaseStatement stm);
		protected abstract void GenerateVariableDeclarationStatement(KRLVariableDeclarationStatement stm);

		/// <summary>
		/// A derived expression method can write its operands with GenerateExpression, which
		/// dispatches them by type again and skips null ones.
		/// </summary>
		protected abstract void GenerateArgumentRefereneExpression(KRLArgumentRefereneExpression e);
		protected abstract void GenerateArrayIndexerExpression(KRLArrayIndexerExpression e);
		protected abstract void GenerateBinaryOperatorExpression(KRLBinaryOperatorExpression e);
		protected abstract void GenerateUnaryOperatorExpression(KRLUnaryOperatorExpression e);
		protected abstract void GenerateMethodInvokeExpression(KRLMethodInvokeExpression e);
		protected abstract void GenerateMethodReferenceExpression(KRLMethodReferenceExpression e);
		protected abstract void GenerateSnippetExpression(KRLSnippetExpression e);
		protected abstract void GenerateTypeReferenceExpression(KRLTypeReferenceExpression e);
		protected abstract void GenerateVariableRefereneExpression(KRLVariableRefereneExpression e);

		#endregion
	}
}
