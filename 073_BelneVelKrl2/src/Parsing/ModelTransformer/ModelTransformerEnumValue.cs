/*
 * Turns an enum-value token into a ConstantEnum and hangs it on the parent node, trying the parent
 * types in a fixed order: variable declarations, negations, any IConstantHolding, switch cases,
 * then motion statements. For Lin, Ptp, Circ and RelativeSpline parents, the token text "base" or
 * "tool" sets RelativeDirection instead, and the ConstantEnum returned is a throwaway with no
 * position. A parent that matches none of these, including a motion statement with any other text,
 * goes to TransformerFallback with a factory for a positioned ConstantEnum.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEnumValue : ModelTransformerLiterals
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var declaration = parent as VariableDeclaration;
			if (declaration != null)
			{
				// This check comes first, so only this branch calls EnsureIsInDatFile.
				declaration.Constant = CreateConstantEnum(tree);
				EnsureIsInDatFile(declaration, tree);
				return declaration.Constant;
			}
			var negation = parent as Negation;
			if (negation != null)
			{
				negation.Term = CreateConstantEnum(tree);
				return negation.Term;
			}
			var constantHolding = parent as IConstantHolding;
			if (constantHolding != null)
			{
				constantHolding.Constant = CreateConstantEnum(tree);
				return constantHolding.Constant;
			}
			var @case = parent as SwitchCase;
			if (@case != null)
			{
				var enumValue = CreateConstantEnum(tree);
				// A switch case can list several ids, and each enum value is appended as one more
				// ConstantValueSwitchId.
				@case.SwitchIds.Add(new ConstantValueSwitchId(enumValue));
				return enumValue;
			}
			var lin = parent as Lin;
			if (lin != null)
			{
				// Ordinal case-insensitive, so "BASE" and "Base" both match; any other text leaves
				// this block and continues down the checks.
				if (string.Equals(tree.Text, "base", StringComparison.OrdinalIgnoreCase))
				{
					lin.RelativeDirection = RelativeType.Base;
					// The returned ConstantEnum has no Line or Column and is not stored on the
					// Lin.
					return new ConstantEnum();
				}
				if (string.Equals(tree.Text, "tool", StringComparison.OrdinalIgnoreCase))
				{
					lin.RelativeDirection = RelativeType.Tool;
					return new ConstantEnum();
				}
			}
			var ptp = parent as Ptp;
			if (ptp != null)
			{
				if (string.Equals(tree.Text, "base", StringComparison.OrdinalIgnoreCase))
				{
					ptp.RelativeDirection = RelativeType.Base;
					return new ConstantEnum();
				}
				if (string.Equals(tree.Text, "tool", StringComparison.OrdinalIgnoreCase))
				{
					ptp.RelativeDirection = RelativeType.Tool;
					return new ConstantEnum();
				}
			}
			var circ = parent as Circ;
			if (circ != null)
			{
				if (string.Equals(tree.Text, "base", StringComparison.OrdinalIgnoreCase))
				{
					circ.RelativeDirection = RelativeType.Base;
					return new ConstantEnum();
				}
				if (string.Equals(tree.Text, "tool", StringComparison.OrdinalIgnoreCase))
				{
					circ.RelativeDirection = RelativeType.Tool;
					return new ConstantEnum();
				}
			}
			var relativeSpline = parent as RelativeSpline;
			if (relativeSpline != null)
			{
				if (string.Equals(tree.Text, "base", StringComparison.OrdinalIgnoreCase))
				{
					relativeSpline.RelativeDirection = RelativeType.Base;
					return new ConstantEnum();
				}
				if (string.Equals(tree.Text, "tool", StringComparison.OrdinalIgnoreCase))
				{
					relativeSpline.RelativeDirection = RelativeType.Tool;
					return new ConstantEnum();
				}
			}

			return TransformerFallback<ConstantEnum>(tree, parent, () => CreateConstantEnum(tree));
		}

		/// <summary>
		/// Copies the token's line and zero-based column (CharPositionInLine) onto the new
		/// constant.
		/// </summary>
		private static ConstantEnum CreateConstantEnum(CommonTree tree)
		{
			return new ConstantEnum { Line = tree.Line, Column = tree.CharPositionInLine };
		}
	}
}
