/*
 * Converts spline blocks both ways between KRL statements and SplineBlockStatement, and is
 * exported through MEF under both transformer interfaces. On import,
 * GetStatementTransformationCount claims the leading statements that form a spline block, and
 * Transform then builds the model in one of two ways. A parsed expert block becomes a
 * SplineBlockStatement whose children are transformed recursively. Inline-form lines are loaded
 * into the spline inline form, and each element becomes a child with a source line span. On
 * export, CanHandle claims SplineBlockStatement, and Transform writes either expert KRL text or
 * the inline form, depending on IsExpertStatement.
 */
namespace LanviTix.Programming.TechnologyCore.Transformation
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;

	using global::LanviTix.ProgrammingCore.Conversion;
	using global::LanviTix.ProgrammingCore.Statements;
	using global::LanviTix.ProgrammingCore.Transformation.KrlToModel;
	using global::LanviTix.ProgrammingCore.Transformation.ModelToKrl;
	using global::LanviTix.Programming.TechnologyCore.Statements;
	using global::Landalia.TechnologyCore;
	using global::Landalia.TechnologyCore.InlineForms;
	using global::Landalia.TechnologyCore.Utils;
	using global::BelneVel.Krl2.Contracts;

	using TelveVo.Create3D;

	[Export(typeof(ILanviTixStatementToKrlTransformer))]
	[Export(typeof(IKrlToLanviTixStatementTransformer))]
	public partial class SplineBlockStatementTransformer : ILanviTixStatementToKrlTransformer, IKrlToLanviTixStatementTransformer
	{
		#region Constructors and Destructors

		[ImportingConstructor]
		public SplineBlockStatementTransformer([Import] ITechnologyManager technologyManager)
		{
			this.TechnologyManager = technologyManager ?? throw new ArgumentNullException(nameof(technologyManager));
		}

		#endregion

		#region Public Properties

		public int Priority => 450;

		#endregion
		#region Properties

		internal ITechnologyManager TechnologyManager { get; }

		#endregion

		#region Interface Implementations

		/// <inheritdoc />
		public int GetStatementTransformationCount(ITransformationPreparationContext context)
		{
			// A parsed expert block arrives as one statement that carries its children, so it
			// claims exactly 1.
			if (context.Statements.FirstOrDefault() is IKrlSplineBlock)
			{
				return 1;
			}

			// Otherwise the fold's technology information gives the line count; zero or less means
			// these lines are not an inline form.
			var lineCount = context.Statements.GetTechnologyInfo(out var technologyName, out var moduleName, out var toolPath);
			if (lineCount <= 0)
			{
				return 0;
			}

			// Any missing link in this chain gives null, which is passed to GetInlineForm as is.
			var circular = context.Routine?.Program?.Executor?.Node?.Component;
			// Lines belonging to other inline-form kinds are not claimed (the count is 0), leaving
			// them for other transformers.
			if (!(this.TechnologyManager.GetInlineForm(circular, technologyName, moduleName, toolPath) is ISplineBlockInlineForm))
			{
				return 0;
			}

			return lineCount;
		}

		public void Transform(IKrlToLanviTixTransformationContext context)
		{
			var splineBlockStatement = context.GetPrimaryStatement() as IKrlSplineBlock;
			if (splineBlockStatement != null)
			{
				TransformExpertSplineBlockToSimStatement(splineBlockStatement, context);
			}
			else
			{
				this.TransformIlfSplineBlockToSimStatement(context);
			}
		}

		/// <inheritdoc />
		public bool CanHandle(IStatement statement)
		{
			return statement is SplineBlockStatement;
		}

		public void Transform(global::LanviTix.ProgrammingCore.Transformation.ModelToKrl.ILanviTixStatementTransformationContext context)
		{
			// The cast throws if anything other than a SplineBlockStatement reaches here;
			// CanHandle admits only that type.
			var statement = (SplineBlockStatement)context.Statement;
			if (statement.IsExpertStatement)
			{
				TransformExpertSplineBlockToKrl(statement, context);
			}
			else
			{
				TransformIlfSplineBlockToKrl(statement, context);
			}
		}

		#endregion

		#region Methods

		private static void CorrectBaseType(global::LanviTix.ProgrammingCore.ILanviTixFrameDataStatement statement, IInlineForm inlineForm)
		{
			// Forms without a BaseType parameter are left unchanged.
			if (!inlineForm.ContainsParameter("BaseType"))
			{
				return;
			}

			var baseType = GetIlfBaseType(statement.ToFrameData().BaseType);
			inlineForm.GetParameter("BaseType").Value = baseType;
		}

		private static string GetIlfBaseType(global::LanviTix.ProgrammingCore.Conversion.BaseType baseType)
		{
			switch (baseType)
			{
				// World and Selected both map to "NORMAL", Robot maps to "EK" and
				// RobotAndAttachment to "LK"; any other value throws.
				case global::LanviTix.ProgrammingCore.Conversion.BaseType.World:
				case global::LanviTix.ProgrammingCore.Conversion.BaseType.Selected:
					return "NORMAL";
				case global::LanviTix.ProgrammingCore.Conversion.BaseType.Robot:
					return "EK";
				case global::LanviTix.ProgrammingCore.Conversion.BaseType.RobotAndAttachment:
					return "LK";
				default:
					throw new ArgumentOutOfRangeException(nameof(baseType), baseType, null);
			}
		}

		private void TransformIlfSplineBlockToSimStatement(IKrlToLanviTixTransformationContext context)
		{
			context.GetAllStatements().GetTechnologyInfo(
				out var technologyName,
				out var moduleName,
				out var toolPath);

			var circular = context.Routine?.Program?.Executor?.Node?.Component;
			// The cast relies on the same lookup that GetStatementTransformationCount used to
			// confirm a spline-block form; for any other form it throws.
			var inlineForm = (ISplineBlockInlineForm)TechnologyManager.GetInlineForm(circular, technologyName, moduleName, toolPath);

			var krlImporter = inlineForm.GetImporter<IKrlLanguageImporter>("krl");
			var krlStatements = context.GetAllStatements();
			krlImporter.Import(krlStatements);

			// These element infos come from the first IKrlSplineBlock among the statements. They
			// are matched by position with the form's elements to recover source lines.
			var splineElements = GetSplineElements(krlStatements);

			var splineBlockStatement = context.AddStatement<SplineBlockStatement>();
			splineBlockStatement.Assign(inlineForm);

			// Position in inlineForm.ToArray() is the key into splineElements, so the nth child
			// gets the nth element's lines. Motion forms become InlineFormMotionStatement and all
			// other forms become InlineFormStatement.
			int index = 0;
			foreach (var element in inlineForm.ToArray())
			{
				var motion = element as IMotionInlineForm;
				if (motion != null)
				{
					var motionStatement = splineBlockStatement.AddStatement<InlineFormMotionStatement>();
					motionStatement.Assign(motion);
					SetLineSpan(motionStatement, index, splineElements);
				}
				else
				{
					var statement = splineBlockStatement.AddStatement<InlineFormStatement>();
					statement.Assign(element);
					SetLineSpan(statement, index, splineElements);
				}

				index++;
			}
		}

		private static void TransformExpertSplineBlockToSimStatement(IKrlSplineBlock statement, IKrlToLanviTixTransformationContext context)
		{
			var splineBlockStatement = context.AddStatement<SplineBlockStatement>();
			splineBlockStatement.Update(() =>
			{
				// Everything inside Update is set together, and UpdateNameAndIcon runs afterwards
				// so that it sees the final type and assignments.
				splineBlockStatement.StatementType = statement is IKrlPtpSplineBlock
					                                     ? SplineBlockStatementType.PtpSpline
					                                     : SplineBlockStatementType.Spline;
				splineBlockStatement.ExpertComment = statement.Comment;
				splineBlockStatement.ExpertEndComment = statement.EndSpline.Comment;
				splineBlockStatement.Assignments = SplineAssignments.GetAssignmentsString(statement);
				splineBlockStatement.ExpertBlending = statement.BlendingParameter;

				// When the assignments yield no frame, World is used.
				var correctionFrame = SplineAssignments.GetFrameDataFromSplineAssignments(statement.Assignments, context.KrlDataAccess) ?? FrameData.World;
				splineBlockStatement.SetFrameData(correctionFrame);
			});

			splineBlockStatement.UpdateNameAndIcon();

			// Transform child statements
			context.Transform(statement.GetStatements(), splineBlockStatement);
		}

		private static void TransformExpertSplineBlockToKrl(SplineBlockStatement statement,
														ILanviTixStatementTransformationContext context)
		{
			// The output order is: header, optional " WITH" assignments, optional begin comment, a
			// newline, the children, "ENDSPLINE", optional blending name and optional end comment.
			// Assignments "X" and comment "c" give the header "SPLINE WITH X ;c".
			context.Append(statement.SplineBlockType == MotionSplineBlockType.PtpSpline
						? "PTP_SPLINE"
						: "SPLINE");

			AppendAssignments(statement, context);
			AppendBeginComment(statement, context);
			context.AppendLine();

			context.TransformAndAppendLine(statement.Statements);

			context.Append("ENDSPLINE");
			// The default blending value writes no suffix; any other value appends its enum name.
			if (statement.ExpertBlending != default(BlendingParameters))
			{
				context.Append($" {Enum.GetName(typeof(BlendingParameters), statement.ExpertBlending)}");
			}

			AppendEndComment(statement, context);
		}

		private static void AppendAssignments(SplineBlockStatement motionStatement, ILanviTixStatementTransformationContext context)
		{
			var assignments = motionStatement.Assignments;
			// A null or empty string writes nothing, not even " WITH ".
			if (string.IsNullOrEmpty(assignments))
			{
				return;
			}

			context.Append(" WITH ");
			context.Append(assignments);
		}

		private static void AppendBeginComment(SplineBlockStatement statement, ILanviTixStatementTransformationContext context)
		{
			if (string.IsNullOrEmpty(statement.ExpertComment))
			{
				return;
			}

			context.Append(" ;" + statement.ExpertComment);
		}

		private static void AppendEndComment(SplineBlockStatement statement, ILanviTixStatementTransformationContext context)
		{
			if (string.IsNullOrEmpty(statement.ExpertEndComment))
			{
				return;
			}

			context.Append(" ;" + statement.ExpertEndComment);
		}

		private static IList<SplineElementInfo> GetSplineElements(IReadOnlyList<IKrlStatement> statements)
		{
			var motionStatement = statements.OfType<IKrlSplineBlock>().FirstOrDefault();

			// Without a spline block or element info, an empty list is returned, so SetLineSpan
			// leaves every child's span unset.
			return
				motionStatement
					?.GetElementInfo()
					?.ToList()
				?? new List<SplineElementInfo>(0);
		}

		private static void SetLineSpan(IStatement elementStatement, int index, IList<SplineElementInfo> splineElements)
		{
			// Children beyond the known elements, or elements without statements, keep their
			// current span.
			if (index >= splineElements.Count)
			{
				return;
			}

			var elementStatements = splineElements[index].Statements;
			if ((elementStatements == null) || (elementStatements.Length == 0))
			{
				return;
			}

			// The span runs from the first statement's Line to the last statement's ParsedToLine,
			// so it covers every line the element was parsed from.
			var lineSpan = new global::LanviTix.ProgrammingCore.LineSpan(elementStatements[0].Line,
																		 elementStatements[elementStatements.Length - 1].ParsedToLine);
			elementStatement.SetLineSpan(lineSpan);
		}

		#endregion
	}
}
