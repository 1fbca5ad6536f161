/*
 * Recognises KRL statements that carry a taught position and reads, rewrites or finds frame data
 * for that position. Three kinds count: a declaration of a position-typed variable that has a
 * constant, an assignment of an aggregate to a position-typed variable, and an absolute movement
 * whose target is either an aggregate or a reference to such a constant. The public methods repeat
 * the same three type tests through the private Is… helpers, so they accept the same statements
 * IsPositionRelatedStatement accepts. GetFrameDataDeclarationFromPositionRelatedStatement is the
 * exception, since it handles only declarations and movements. Edits go through the refactoring
 * manager first, and then any open editor is updated to show the new text.
 */
using System;
using System.Linq;
using LanviTix.ProgrammingCore.Extensions;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace LanviTix.ProgrammingCore
{
	public static class KrlTeachContextPositionHandling
	{
		/// <summary>
		/// A position-typed declaration without a constant initialiser returns false, so only
		/// initialised position constants count.
		/// </summary>
		public static bool IsPositionRelatedStatement(this IKrlStatement statement)
		{
			if (statement is IVariableDeclaration decl)
			{
				return decl.Constant != null && IsPositionType(decl.Type, out _);
			}

			if (statement is IKrlAssignment assignment)
			{
				return IsPositionAssignment(assignment, out _, out _);
			}

			if (statement is IKrlMovementStatement movement)
			{
				return IsPositionMovement(movement, out _, out _);
			}

			return false;
		}

		/// <summary>
		/// Declarations and assignments yield a struct typed after the declared base type. A
		/// movement with an inline aggregate has no declared type, so its type is inferred from the
		/// aggregate's components. Returns null for any statement that is not position related.
		/// </summary>
		public static IKrlStruct GetPositionFromPositionRelatedStatement(this IKrlStatement positionRelatedStatement)
		{
			if (positionRelatedStatement is IVariableDeclaration decl)
			{
				if (decl.Constant != null && IsPositionType(decl.Type, out var baseType))
				{
					return GetPositionStruct(baseType, decl.Constant);
				}
			}

			if (positionRelatedStatement is IKrlAssignment assignment)
			{
				if (IsPositionAssignment(assignment, out var baseType, out var aggregate))
				{
					return GetPositionStruct(baseType, aggregate);
				}
			}

			if (positionRelatedStatement is IKrlMovementStatement movement)
			{
				if (IsPositionMovement(movement, out var aggregate, out var identifierRef))
				{
					if (identifierRef != null)
					{
						// IsPositionMovement only set identifierRef after checking that it
						// resolves to a position-typed constant declaration, so this recursive
						// call always takes the declaration branch.
						return GetPositionFromPositionRelatedStatement(identifierRef.GetDeclaration());
					}

					return GetPositionStruct(aggregate);
				}
			}

			return null;
		}

		/// <summary>
		/// Assignments and movements with an inline aggregate give null, because only a named
		/// position constant has a name from which a frame data name can be derived.
		/// </summary>
		public static IVariableDeclaration GetFrameDataDeclarationFromPositionRelatedStatement(this IKrlStatement positionRelatedStatement)
		{
			if (positionRelatedStatement is IVariableDeclaration decl)
			{
				if (decl.Constant != null && IsPositionType(decl.Type, out _))
				{
					return GetCorrespondingFrameData(decl);
				}
			}

			if (positionRelatedStatement is IKrlMovementStatement movement)
			{
				if (IsPositionMovement(movement, out _, out var identifierReference))
				{
					if (identifierReference != null)
					{
						return GetCorrespondingFrameData(identifierReference.GetDeclaration() as IVariableDeclaration);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// For a movement that names a constant, the constant's declaration is edited rather than
		/// the movement line. Throws InvalidOperationException for any statement that
		/// IsPositionRelatedStatement would reject.
		/// </summary>
		public static void ReplacePositionInPositionRelatedStatement(IEditorEnvironment editorEnvironment, IRefactoringManager refactoringManager,
			IKrlStatement positionRelatedStatement, IKrlStruct newPos)
		{
			if (positionRelatedStatement is IVariableDeclaration decl)
			{
				if (decl.Constant != null && IsPositionType(decl.Type, out _))
				{
					Replace(editorEnvironment, decl.Constant, newPos.ToString(), refactoringManager);
					return;
				}
			}

			if (positionRelatedStatement is IKrlAssignment assignment)
			{
				if (IsPositionAssignment(assignment, out _, out var aggregate))
				{
					Replace(editorEnvironment, aggregate, newPos.ToString(), refactoringManager);
					return;
				}
			}

			if (positionRelatedStatement is IKrlMovementStatement movement)
			{
				if (IsPositionMovement(movement, out var aggregate, out var identifierReference))
				{
					if (identifierReference != null)
					{
						// The cast holds because IsPositionMovement returns true with a reference
						// only when GetDeclaration yields an IVariableDeclaration.
						Replace(editorEnvironment, ((IVariableDeclaration)identifierReference.GetDeclaration()).Constant, newPos.ToString(), refactoringManager);
						return;
					}

					Replace(editorEnvironment, aggregate, newPos.ToString(), refactoringManager);
					return;
				}
			}

			throw new InvalidOperationException("Unknown position related statement '" + positionRelatedStatement.ToKrl() + "'.");
		}

		public static void Replace(IEditorEnvironment editorEnvironment, IKrlNode node, string krl, IRefactoringManager refactoringManager)
		{
			// The replaced length is EndColumn minus Column on node.Line, so the node is treated
			// as lying on a single line.
			var change = new ReplaceChange(node.GetPath(), node.Line, node.Column, node.EndColumn - node.Column, krl);
			refactoringManager.MakeChange(change, false);

			// The editor is touched only when the file is open. The selection length is
			// krl.Length, so it covers the inserted text rather than the old one.
			var editor = editorEnvironment.GetEditor(node.GetPath());
			if (editor != null)
			{
				editor.Select(node.Line, node.Column, krl.Length);
				editor.TextArea.Caret.Offset = editor.Document.GetOffset(node.Line, node.Column);
				editor.TextArea.Caret.BringCaretToView();
			}
		}

		/// <summary>
		/// Derives the frame data name from the position name. For example, XP1 becomes FP1 and
		/// gXHome becomes gFHome. A bare X or gX, a missing identifier, or a module without a dat
		/// file gives null.
		/// </summary>
		private static IVariableDeclaration GetCorrespondingFrameData(IVariableDeclaration variableDeclaration)
		{
			if (variableDeclaration == null)
				return null;

			var module = variableDeclaration.Module;
			if (!module.HasDatFile())
				return null;

			var name = variableDeclaration.GetIdentifier()?.Name ?? string.Empty;
			// The prefix test ignores case, so xP1 also matches. The resulting FP1 is then
			// compared case-insensitively in FindFrameData. A gX name never starts with X, so it
			// falls through to the next branch.
			if (name.StartsWith("X", StringComparison.InvariantCultureIgnoreCase) && name.Length > 1)
			{
				var frameDataName = "F" + name.Substring(1);
				// Only X-prefixed names fall back to the spline block search when no matching FDAT
				// declaration is found.
				return FindFrameData(module.DeclarationList, frameDataName) ?? FindSplineBlockFrameDataFromPositionDeclaration(variableDeclaration);
			}
			if (name.StartsWith("gX", StringComparison.InvariantCultureIgnoreCase) && name.Length > 2)
			{
				var frameDataName = "gF" + name.Substring(2);
				return FindFrameData(module.DeclarationList, frameDataName);
			}
			return null;
		}

		/// <summary>
		/// Both the name and the type name FDAT are compared ignoring case, and the first match in
		/// declaration order wins.
		/// </summary>
		private static IVariableDeclaration FindFrameData(IDeclarationList declarationList, string name)
		{
			foreach (var decl in declarationList.OfType<IVariableDeclaration>())
			{
				if (name.Equals(decl.GetIdentifier().Name, StringComparison.InvariantCultureIgnoreCase) &&
					"FDAT".Equals(decl.Type.GetName(), StringComparison.InvariantCultureIgnoreCase))
				{
					return decl;
				}
			}
			return null;
		}

		private static IVariableDeclaration FindSplineBlockFrameDataFromPositionDeclaration(IVariableDeclaration positionDeclaration)
		{
			// Only the first reference that lies inside a spline block is used. Its result is
			// returned even if it is null, without looking at later references.
			foreach (var identifierReference in positionDeclaration.GetReferences())
			{
				var spline = identifierReference.GetParentNode<IKrlSplineBlock>();
				if (spline == null)
				{
					continue;
				}

				return spline.Assignments.FindFrameDataNameDeclarationInSplineAssignments();
			}

			return null;
		}

		/// <summary>
		/// baseType stays Int and aggregate stays null when the identifier does not resolve to a
		/// variable declaration. An assignment from another variable rather than an aggregate
		/// returns false.
		/// </summary>
		private static bool IsPositionAssignment(IKrlAssignment assignment, out BaseTypeEnum baseType, out IKrlAggregate aggregate)
		{
			baseType = BaseTypeEnum.Int;
			aggregate = null;
			return assignment.Identifier?.GetDeclaration() is IVariableDeclaration decl &&
				IsPositionType(decl.Type, out baseType) &&
				assignment.Expression.TryGetAggregate(out aggregate);
		}

		/// <summary>
		/// When an inline aggregate matches, identifierReference stays null, and callers use this
		/// to tell the two cases apart. An inline aggregate is accepted whatever its components
		/// are.
		/// </summary>
		private static bool IsPositionMovement(IKrlMovementStatement movementStatement, out IKrlAggregate aggregate, out IKrlIdentifierReference identifierReference)
		{
			aggregate = null;
			identifierReference = null;

			if (movementStatement.IsRelative || movementStatement.Point == null)
				return false;

			if (movementStatement.Point.TryGetAggregate(out aggregate))
				return true;

			if (movementStatement.Point.TryGetIdentifierReference(out identifierReference))
			{
				if (identifierReference.GetDeclaration() is IVariableDeclaration decl)
				{
					return decl.Constant != null && IsPositionType(decl.Type, out _);
				}
			}
			return false;
		}

		/// <summary>
		/// On false, baseType still reports the actual base type of a BaseDataType, and reports Int
		/// for any other type.
		/// </summary>
		private static bool IsPositionType(IKrlDataType type, out BaseTypeEnum baseType)
		{
			if (type is BaseDataType dataType)
			{
				var t = dataType.Type;
				if (t == BaseTypeEnum.Frame ||
					t == BaseTypeEnum.Pos ||
					t == BaseTypeEnum.E3Pos ||
					t == BaseTypeEnum.E6Pos ||
					t == BaseTypeEnum.Axis ||
					t == BaseTypeEnum.E3Axis ||
					t == BaseTypeEnum.E6Axis)
				{
					baseType = dataType.Type;
					return true;
				}
				baseType = dataType.Type;
				return false;
			}
			baseType = BaseTypeEnum.Int;
			return false;
		}

		/// <summary>
		/// Any axis component A1 to A6 selects E6Axis. For example, {A1 0, A2 -90} gives E6Axis,
		/// while {X 100, Y 0, Z 500} gives E6Pos.
		/// </summary>
		private static IKrlStruct GetPositionStruct(IKrlAggregate aggregate)
		{
			var pos = aggregate.GetStructDataValue<IKrlStruct>();
			if (pos.DefinesComponent("A1") ||
				pos.DefinesComponent("A2") ||
				pos.DefinesComponent("A3") ||
				pos.DefinesComponent("A4") ||
				pos.DefinesComponent("A5") ||
				pos.DefinesComponent("A6"))
			{
				return aggregate.ToE6Axis();
			}
			else
			{
				return aggregate.ToE6Pos();
			}
		}

		/// <summary>
		/// Maps each base type accepted by IsPositionType to its matching struct interface. Callers
		/// reach this only after IsPositionType returned true.
		/// </summary>
		private static IKrlStruct GetPositionStruct(BaseTypeEnum baseType, IKrlAggregate aggregate)
		{
			switch (baseType)
			{
				case BaseTypeEnum.Frame:
					return aggregate.GetStructDataValue<IKrlFrame>();
				case BaseTypeEnum.Pos:
					return aggregate.GetStructDataValue<IKrlPos>();
				case BaseTypeEnum.E3Pos:
					return aggregate.GetStructDataValue<IKrlE3Pos>();
				case BaseTypeEnum.E6Pos:
					return aggregate.GetStructDataValue<IKrlE6Pos>();
				case BaseTypeEnum.Axis:
					return aggregate.GetStructDataValue<IKrlAxis>();
				case BaseTypeEnum.E3Axis:
					return aggregate.GetStructDataValue<IKrlE3Axis>();
				case BaseTypeEnum.E6Axis:
					return aggregate.GetStructDataValue<IKrlE6Axis>();
				default:
					return null;
			}
		}

		private static IKrlStruct GetPositionStruct(BaseTypeEnum baseType, IKrlConstant constant)
		{
			switch (baseType)
			{
				case BaseTypeEnum.Frame:
					return constant.GetDataValue<IKrlFrame>();
				case BaseTypeEnum.Pos:
					return constant.GetDataValue<IKrlPos>();
				case BaseTypeEnum.E3Pos:
					return constant.GetDataValue<IKrlE3Pos>();
				case BaseTypeEnum.E6Pos:
					return constant.GetDataValue<IKrlE6Pos>();
				case BaseTypeEnum.Axis:
					return constant.GetDataValue<IKrlAxis>();
				case BaseTypeEnum.E3Axis:
					return constant.GetDataValue<IKrlE3Axis>();
				case BaseTypeEnum.E6Axis:
					return constant.GetDataValue<IKrlE6Axis>();
				default:
					return null;
			}
		}
	}
}
