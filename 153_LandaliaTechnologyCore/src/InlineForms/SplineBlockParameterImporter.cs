/*
 * Imports a KRL spline block into the parameters and elements of a spline-block inline form.
 * FromKrl turns the statements into an array once and runs four steps in a fixed order: a pre-step
 * that reads the base type from a $BASE assignment and imports motion sync, then the default
 * parameter import, then an overridable post-step that is empty here, and last the variable
 * import. The variable import reads positions from the first movement statement, frame data from
 * an F-prefixed declaration and movement data from an LDAT or PDAT declaration. When ImportElement
 * is set, it also rebuilds the form's nested elements through each element's own KRL importer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Krl parameter import for a <see cref="IKrlSplineBlock"/>.
	/// </summary>
	/// <remarks>
	/// This importer imports spline blocks into a <see cref="SplineBlockInlineFormBase"/>. Parameters are imported
	/// via <see cref="DefaultKrlParameterImporter"/>.
	/// </remarks>
	public class SplineBlockParameterImporter : DefaultKrlParameterImporter
	{
		/// <summary>
		/// Gets or sets the value that indicates if the spline block may be imported.
		/// </summary>
		public bool ImportElement { get; set; } = true;

		/// <summary>
		/// Initializes a new <see cref="SplineBlockParameterImporter"/>.
		/// </summary>
		/// <param name="inlineForm">The <see cref="IInlineForm"/>.</param>
		public SplineBlockParameterImporter([NotNull] IParameterContainer inlineForm)
			: base(inlineForm)
		{
		}

		/// <inheritdoc/>
		public override void FromKrl(IEnumerable<IKrlStatement> statements)
		{
			// The statements are turned into an array so that each of the following steps can scan
			// them again without enumerating the source a second time.
			var statementArray = statements.ToArray();

			BeforeParameterImport(statementArray);
			base.FromKrl(statementArray);
			AfterParameterImport(statementArray);
			// Variables are imported last because ComputeSplineInfo and
			// ComputeMovementDataVariableName read form parameters such as SplineBlockPointName
			// and MovementDataName, and those hold whatever the earlier steps assigned.
			ImportVariables(statementArray);
		}

		/// <summary>
		/// Method handle parameter import after the normal parameter import of the <see cref="DefaultKrlParameterImporter.FromKrl"/>.
		/// </summary>
		/// <param name="statements">The SplineBlock statements.</param>
		protected virtual void AfterParameterImport(IKrlStatement[] statements)
		{
		}

		/// <summary>
		/// Method handle parameter import before the normal parameter import of the <see cref="DefaultKrlParameterImporter.FromKrl"/>.
		/// </summary>
		/// <param name="statements">The SplineBlock statements.</param>
		protected virtual void BeforeParameterImport(IKrlStatement[] statements)
		{
			ImportBaseType(statements);

			// Motion sync is imported only when the form has a MotionSync command parameter.
			if (InlineForm.GetParameter("MotionSync") is ICommandParameter syncParameter)
			{
				MotionSync.ImportMotionSync(syncParameter, statements);
			}
		}

		private void ImportBaseType(IKrlStatement[] statements)
		{
			// Only the first spline block is examined, and within it only the first assignment to
			// $BASE, matched case-insensitively; with no block or no such assignment the chain
			// yields null.
			var baseAssignment = statements
				.OfType<IKrlSplineBlock>()
				.FirstOrDefault()?
				.Assignments
				.FirstOrDefault(x => string.Equals(x.IdReference.Name, "$BASE", StringComparison.OrdinalIgnoreCase));

			// The comparison with true turns a null assignment into false. Only a call named EK or
			// LK sets BaseType; any other call leaves BaseType unchanged.
			if (baseAssignment?.Expression.TryGetCall(out var call) == true)
			{
				if (string.Equals(call.FunctionName, "EK", StringComparison.OrdinalIgnoreCase))
				{
					InlineForm.SetParameterValue("BaseType", "EK", true);
				}

				if (string.Equals(call.FunctionName, "LK", StringComparison.OrdinalIgnoreCase))
				{
					InlineForm.SetParameterValue("BaseType", "LK", true);
				}
			}
		}

		/// <summary>
		/// Imports the <see cref="IKrlPDat"/>.
		/// </summary>
		/// <param name="pDat">The <see cref="IKrlPDat"/>.</param>
		protected virtual void ImportPDat(IKrlPDat pDat)
		{
			// Null data leaves every parameter untouched.
			if (pDat == null)
			{
				return;
			}

			SetParameter("Acceleration", pDat, x => x.Acceleration);
			SetParameter("ApproximationDistance", pDat, x => x.ApproximationDistance);
		}

		/// <summary>
		/// Imports the <see cref="IKrlLDat"/>.
		/// </summary>
		/// <param name="lDat">The <see cref="IKrlLDat"/>.</param>
		protected virtual void ImportLDat(IKrlLDat lDat)
		{
			if (lDat == null)
			{
				return;
			}

			SetParameter("Acceleration", lDat, x => x.Acceleration);
			// A null orientation type gives "#0"; otherwise the value is prefixed with # and
			// upper-cased, so a value that formats as "Var" becomes "#VAR".
			SetParameter("OriType", lDat, x => $"#{x.OrientationType ?? 0}".ToUpperInvariant());
			SetParameter("ApproximationDistance", lDat, x => x.ApproximationDistance);
			SetParameter("AxisVelocity", lDat, x => x.AxisVelocity);
			SetParameter("AxisAcceleration", lDat, x => x.AxisAcceleration);
		}

		/// <summary>
		/// Imports the <see cref="IKrlPositionData"/>.
		/// </summary>
		/// <param name="krlStatements">The <see cref="IKrlPositionData"/>.</param>
		protected virtual void ImportPositions(IKrlStatement[] krlStatements)
		{
			// Only the first movement statement supplies positions, and its point is imported only
			// when it is an identifier whose declaration is a variable declaration.
			var movementStatement = krlStatements.OfType<IKrlMovementStatement>().FirstOrDefault();
			if (movementStatement == null)
			{
				return;
			}

			if (movementStatement.Point.TryGetIdentifierReference(out var variableReference))
			{
				if (variableReference.GetDeclaration() is IVariableDeclaration variableDeclaration)
				{
					ImportPointValue(variableDeclaration, "Point");
				}
			}

			// A movement that also carries a help point imports that point by the same route into
			// the HelpPoint parameter.
			if (movementStatement is IKrlHelpPointMovement helpPointMovement
				&& helpPointMovement.HelpPoint.TryGetIdentifierReference(out variableReference))
			{
				if (variableReference.GetDeclaration() is IVariableDeclaration variableDeclaration)
				{
					ImportPointValue(variableDeclaration, "HelpPoint");
				}
			}
		}

		/// <summary>
		/// Imports all variables.
		/// </summary>
		/// <param name="krlStatements">The <see cref="IKrlStatement"/>s.</param>
		protected virtual void ImportVariables(IKrlStatement[] krlStatements)
		{
			// The spline info is built first because ImportFrameData stores the frame data on it,
			// and ImportSplineBlockElements then passes it on to the element importers.
			var splineInfo = ComputeSplineInfo(krlStatements);

			ImportPositions(krlStatements);
			ImportFrameData(splineInfo);
			ImportMovementData(splineInfo);

			if (ImportElement)
			{
				ImportSplineBlockElements(splineInfo);
			}
		}

		/// <summary>
		/// IsValid needs both a spline block and a non-empty point name; frame and element import
		/// are skipped without them.
		/// </summary>
		private class SplineBlockInfo : ISplineBlockData
		{
			public SplineBlockInfo(IKrlSplineBlock splineBlock)
			{
				SplineBlock = splineBlock;
			}

			public IKrlSplineBlock SplineBlock { get; }

			public ISplineBlockInlineForm InlineForm { get; set; }

			public bool IsValid => SplineBlock != null && !string.IsNullOrEmpty(SplineBlockPointName);

			public string SplineBlockPointName { get; set; }

			public IKrlFDat FrameData { get; set; }
		}

		private void ImportSplineBlockElements(SplineBlockInfo splineInfo)
		{
			if (!splineInfo.IsValid)
			{
				return;
			}

			if (!(InlineForm is ISplineBlockInlineForm splineBlockInlineForm))
			{
				return;
			}

			// Existing elements are cleared first, so a repeated import replaces the elements
			// instead of appending to them.
			splineBlockInlineForm.Clear();

			var splineBlockElements = KrlImportUtils.GetElementInfo(splineInfo.SplineBlock);
			foreach (var elementInfo in splineBlockElements)
			{
				// Element descriptions that do not resolve to an ISplineBlockElement are skipped
				// without error.
				if (splineBlockInlineForm.Technology.GetInlineForm(elementInfo.Provider, elementInfo.Command, elementInfo.Variant) is ISplineBlockElement splineBlockElement)
				{
					var importer = splineBlockElement.GetImporter<IKrlLanguageImporter>("krl");
					// Importers that implement ISplineElementImporter also receive the spline
					// info, including the frame data that was stored on it earlier.
					if (importer is ISplineElementImporter splineElementImporter)
					{
						// May import multiple movement statements.
						splineElementImporter.Import(elementInfo.Statements, splineInfo);
					}
					else
					{
						importer.Import(elementInfo.Statements);
					}

					MarkAsImport(splineBlockElement);
					splineBlockInlineForm.Add(splineBlockElement);
				}
			}
		}

		private void MarkAsImport(ISplineBlockElement elementInlineForm)
		{
			// Only SplineInlineFormBase elements are marked; other element types are added
			// unchanged.
			if (elementInlineForm is SplineInlineFormBase splineInlineFormBase)
			{
				splineInlineFormBase.IgnoreNextUpdate();
			}
		}

		private void ImportMovementData(SplineBlockInfo splineInfo)
		{
			// A MovementData variable parameter supplies the name directly. Otherwise
			// MovementDataName gets a P prefix for a PtpSplineBlockInlineForm and an L prefix for
			// any other form, so "DEFAULT" becomes "LDEFAULT" on a non-PTP form.
			var moveDatName = ComputeMovementDataVariableName();
			if (string.IsNullOrWhiteSpace(moveDatName))
			{
				return;
			}

			var moveDat = splineInfo.SplineBlock.FindVariableDeclaration(moveDatName);
			if (moveDat == null)
			{
				return;
			}

			// The declared type chooses the struct, compared case-insensitively; a declaration of
			// any type other than LDAT or PDAT imports nothing.
			var datType = moveDat.Type.GetName();
			if (string.Equals(datType, "LDAT", StringComparison.InvariantCultureIgnoreCase))
			{
				ImportLDat(moveDat.GetDataValue<IKrlLDat>());
			}
			else if (string.Equals(datType, "PDAT", StringComparison.InvariantCultureIgnoreCase))
			{
				ImportPDat(moveDat.GetDataValue<IKrlPDat>());
			}
		}

		private string ComputeMovementDataVariableName()
		{
			if (InlineForm.GetParameter("MovementData") is VariableCommandParameter vPar)
			{
				return vPar.VariableName;
			}

			// When MovementDataName is missing, the result is just "P" or "L", which is not
			// whitespace, so the declaration lookup still runs.
			var moveDataName = InlineForm.GetParameter("MovementDataName")?.GetValue<string>();
			if (InlineForm is PtpSplineBlockInlineForm)
			{
				return "P" + moveDataName;
			}

			// return default name if motion data isn't part of parameter dictionary.
			// if statement is created using block editor, we don't know LIN or CIRC variable as the block statement is common for all
			return "L" + moveDataName;
		}

		private void ImportFrameData(SplineBlockInfo splineInfo)
		{
			if (!splineInfo.IsValid)
			{
				return;
			}

			// The frame declaration is looked up by the point name with an F prefix, so point
			// "SP1" is looked up as "FSP1". Whatever ImporterLogic.ImportFrameData returns is
			// stored on the spline info.
			var frameData = splineInfo.SplineBlock.FindVariableDeclaration("F" + splineInfo.SplineBlockPointName);
			splineInfo.FrameData = ImporterLogic.ImportFrameData(InlineForm, frameData);
		}

		private SplineBlockInfo ComputeSplineInfo(IKrlStatement[] krlStatements)
		{
			var splineBlock = krlStatements.OfType<IKrlSplineBlock>().FirstOrDefault();
			return new SplineBlockInfo(splineBlock)
			{
				SplineBlockPointName = GetSplinePointName(),
				InlineForm = InlineForm as ISplineBlockInlineForm
			};
		}

		private string GetSplinePointName()
		{
			// Returns null when the parameter is missing or when its value is not a string.
			return InlineForm.GetParameter("SplineBlockPointName")?.Value as string;
		}

		private void ImportPointValue(IVariableDeclaration variableDeclaration, string parameterName)
		{
			var parameter = InlineForm.GetParameter(parameterName);
			if (parameter == null)
			{
				return;
			}

			// Only E6POS and E6AXIS declarations are imported; a declaration of any other type
			// leaves the parameter unchanged.
			if (Equals(variableDeclaration.Type, BaseDataType.E6Pos))
			{
				var krlPoint = variableDeclaration.GetDataValue<IKrlE6Pos>();
				parameter.Value = krlPoint;
			}
			else if (Equals(variableDeclaration.Type, BaseDataType.E6Axis))
			{
				var krlAxisPoint = variableDeclaration.GetDataValue<IKrlE6Axis>();
				parameter.Value = krlAxisPoint;
			}
		}

		private void SetParameter<TStruct, TValue>(string parameterIdentifier, TStruct krlStruct, Func<TStruct, TValue> valueSelector)
			where TStruct : IKrlStruct
		{
			var parameter = InlineForm.GetParameter(parameterIdentifier);
			if (parameter == null)
			{
				return;
			}

			// A null selected value keeps the parameter's current value, so an unset struct field
			// does not overwrite what the form already holds.
			var value = valueSelector.Invoke(krlStruct);
			if (value == null)
			{
				return;
			}

			parameter.Value = value;
		}
	}
}
