/*
 * Builds a KRL struct declaration by holding a StrucDeclaration template and queuing a name,
 * member additions and removals, a global flag and a comment. All of these are applied in Build.
 * The template comes from a name, parsed text, a copy of another declaration or a base data type.
 * Build applies the queued member changes, then the global flag and the comment, and rejects a
 * result that has no members.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	public class StrucDeclarationBuilder : IUninitializedStrucDeclarationBuilder, IStrucDeclarationBuilder
	{
		public IKrlStrucDeclaration Build()
		{
			// A name recorded by WithName replaces the template's Id; otherwise the parsed or
			// copied name stays.
			if(structName != null)
				template.Id = new Id(structName);

			AdjustMembers();
			isGlobal.SetValueWhenSpecified(value => template.MakeGlobal(value));
			AdjustComment();

			// The member count is checked after removals and additions, so removing every member
			// without adding one throws here.
			if (template.Count == 0)
			{
				throw new InvalidOperationException("At least one struct member must be specified");
			}

			return template;
		}

		public IStrucDeclarationBuilder IsGlobal(bool value)
		{
			isGlobal.Value = value;
			return this;
		}

		public IStrucDeclarationBuilder WithComment(string text)
		{
			comment = new Comment(text);
			return this;
		}

		public IStrucDeclarationBuilder WithName([NotNull] string name)
		{
			structName = name ?? throw new ArgumentNullException(nameof(name));
			return this;
		}

		public IStrucDeclarationBuilder AddMember(IKrlDataType type, string memberName)
		{
			var name = new Id(memberName);
			var member = new StrucMember(type, new[] { name });
			// Dictionary.Add throws ArgumentException when the same member name, compared
			// case-insensitively, is added twice to one builder.
			membersToAdd.Add(memberName, member);
			return this;
		}

		public IStrucDeclarationBuilder RemoveMember([NotNull] string memberName)
		{
			if (memberName == null)
				throw new ArgumentNullException(nameof(memberName));

			if (!membersToRemove.Contains(memberName))
				membersToRemove.Add(memberName);

			return this;
		}

		public IStrucDeclarationBuilder FromType(IKrlBaseDataType dataType)
		{
			return FromType(dataType.As<BaseDataType>());
		}

		public IStrucDeclarationBuilder FromString(string structDeclaration)
		{
			template = Statements.FromString<StrucDeclaration>(structDeclaration);
			return this;
		}

		public IStrucDeclarationBuilder FromTemplate(IKrlStrucDeclaration strucDeclaration)
		{
			if (strucDeclaration == null)
				throw new ArgumentNullException(nameof(strucDeclaration));

			if (strucDeclaration is StrucDeclaration)
			{
				template = (StrucDeclaration)((StrucDeclaration)strucDeclaration).Clone();
				return this;
			}
			return FromString(strucDeclaration.ToKrl());
		}

		IStrucDeclarationBuilder IUninitializedStrucDeclarationBuilder.WithName([NotNull]string strucName)
		{
			if (strucName == null)
				throw new ArgumentNullException(nameof(strucName));

			// Creates an empty declaration with this name and also records the name, so Build sets
			// it again.
			template = new StrucDeclaration
						{
							Id = new Id(strucName)
						};
			return WithName(strucName);
		}

		internal IStrucDeclarationBuilder FromType(BaseDataType dataType)
		{
			var decl = StrucDeclaration.FromType(dataType, null);
			// Returns null instead of a builder when no struct declaration can be derived from the
			// type.
			return decl != null ? FromTemplate(decl) : null;
		}

		private void AdjustComment()
		{
			if (comment != null)
			{
				template.Comment = comment.Text;
				template.CommentElement = comment.Text == null ? null : comment;
			}
		}

		private void AdjustMembers()
		{
			// Removals run before additions. For each added name, a member missing from the
			// template is added, an existing one of equal type is left as it is, and one of a
			// different type throws InvalidOperationException.
			foreach (string memberName in membersToRemove)
			{
				template.RemoveIdentifier(memberName);
			}
			foreach (KeyValuePair<string, StrucMember> newMember in membersToAdd)
			{
				IKrlStrucMember existingMember;
				if (!template.TryGetMember(newMember.Key, out existingMember))
				{
					template.AddMember(newMember.Value);
				}
				else if (!Equals(existingMember.Type, newMember.Value.Type))
				{
					throw new InvalidOperationException("A member with name " + newMember.Key + 
						" is already specified with type " + existingMember.Type.GetName());
				}
			}
		}

		private readonly BuilderValue<bool> isGlobal = new BuilderValue<bool>();
		private readonly Dictionary<string, StrucMember> membersToAdd = new Dictionary<string, StrucMember>(StringComparer.OrdinalIgnoreCase); 
		private readonly HashSet<string> membersToRemove = new HashSet<string>(StringComparer.OrdinalIgnoreCase); 
		
		private Comment comment;
		private string structName;
		private StrucDeclaration template;
	}
}
