/*
 * Jumps to the declaration of a struct or enum type, optionally to a member named by the word at
 * the caret. The type is first re-resolved by name in the model's type cache. Its declaration is
 * then looked up in the scope visible from the current node: the enclosing function if there is
 * one, otherwise the enclosing declaration list.
 */
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.Commands
{
	internal class TypeJumper : JumpProviderBase
	{
		private readonly CustomDataType type;

		public bool GoToMember { get; set; }

		/// <summary>
		/// A null type throws ArgumentNullException at construction.
		/// </summary>
		public TypeJumper(JumpData data, [NotNull] CustomDataType type)
			: base(data)
		{
			this.type = type ?? throw new System.ArgumentNullException("type");
		}

		public override void Jump()
		{
			// Prefers the model of JumpData's module and falls back to the current node's module.
			IKrlModel model = JumpData.Module?.Model ?? JumpData.CurrentNode?.Module?.Model;
			CustomDataType result = model?.TypeCache.GetType(type.GetName());
			// Unresolved or unknown types, and types that are neither struct nor enum, end the
			// jump without navigating.
			if (result == null || result.IsUnknown())
			{
				return;
			}
			if (result.IsStruc())
			{
				IKrlStrucDeclaration structDeclaration = GetStructDeclaration(result);
				if (structDeclaration != null)
				{
					// With GoToMember set, the caret word is passed as the member to target;
					// otherwise null is passed.
					JumpToStruc(structDeclaration, GoToMember ? JumpData.Identifier : null);
				}
			}
			else if (result.IsEnum())
			{
				IKrlEnumDeclaration enumDeclaration = GetEnumDeclaration(result);
				if (enumDeclaration != null)
				{
					JumpToEnum(enumDeclaration, GoToMember ? JumpData.Identifier : null);
				}
			}
		}

		/// <summary>
		/// When a function scope is present it is the only scope searched; the declaration list is
		/// used only for nodes outside any function.
		/// </summary>
		private IKrlStrucDeclaration GetStructDeclaration(CustomDataType customType)
		{
			IKrlNode currentNode = JumpData.CurrentNode;
			if (currentNode == null)
			{
				return null;
			}
			IKrlFunction parentNode = currentNode.GetParentNode<IKrlFunction>();
			if (parentNode != null)
			{
				return parentNode.GetVisibleStrucDeclaration(customType.Name);
			}
			IDeclarationList parentNode2 = currentNode.GetParentNode<IDeclarationList>();
			if (parentNode2 == null)
			{
				return null;
			}
			return parentNode2.GetVisibleStrucDeclaration(customType.Name);
		}

		/// <summary>
		/// Follows the same scope rule as GetStructDeclaration, but for enum declarations.
		/// </summary>
		private IKrlEnumDeclaration GetEnumDeclaration(CustomDataType customType)
		{
			IKrlNode currentNode = JumpData.CurrentNode;
			if (currentNode == null)
			{
				return null;
			}
			IKrlFunction parentNode = currentNode.GetParentNode<IKrlFunction>();
			if (parentNode != null)
			{
				return parentNode.GetVisibleEnumDeclaration(customType.Name);
			}
			IDeclarationList parentNode2 = currentNode.GetParentNode<IDeclarationList>();
			if (parentNode2 == null)
			{
				return null;
			}
			return parentNode2.GetVisibleEnumDeclaration(customType.Name);
		}
	}
}
