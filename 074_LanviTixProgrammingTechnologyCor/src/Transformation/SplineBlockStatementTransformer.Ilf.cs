namespace LanviTix.Programming.TechnologyCore.Transformation
{
	using System;
	using global::LanviTix.ProgrammingCore;
	using global::LanviTix.ProgrammingCore.Transformation.ModelToKrl;
	using global::LanviTix.Programming.TechnologyCore.Statements;
	using global::Landalia.TechnologyCore;

	public partial class SplineBlockStatementTransformer
	{
		/// <summary>
		/// Writes a spline block held by an inline form: the block's form (with its element forms) generates
		/// the KRL, like a single inline form motion does.
		/// </summary>
		private static void TransformIlfSplineBlockToKrl(SplineBlockStatement statement, ILanviTixStatementTransformationContext context)
		{
			IInlineForm inlineForm = statement.GetInlineForm();
			if (inlineForm == null)
			{
				throw new InvalidOperationException("The statement must contain an inline form to provide code generation.");
			}

			if (statement is ILanviTixFrameDataStatement frameDataStatement)
			{
				CorrectBaseType(frameDataStatement, inlineForm);
			}

			var codeGenerator = inlineForm.GetCodeGenerator("KRL");
			if (codeGenerator == null)
			{
				throw new InvalidOperationException(string.Format(Properties.Resources.CodeGeneratorNotFound, inlineForm.Technology.Name));
			}

			try
			{
				var result = codeGenerator.GenerateCode(new LanviTixCodeGeneratorEnvironment(context));
				context.Append(result.Code);
			}
			catch (Exception ex)
			{
				throw ErrorMessageHelper.CreateStatementTransformationException(statement, inlineForm, ex);
			}
		}
	}
}
