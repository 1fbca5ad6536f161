/*
 * A variable member of a type, with a type reference, an optional initial expression, array
 * dimensions and per-element assignments. The dimension and element-assignment collections are
 * created only on first read. It always reports itself as a data member, and IsDataMember cannot
 * be set.
 */
using System;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLMemberVariable : KRLTypeMember
	{
		private KRLArrayElementAssignStatementCollection arrayElementAssignments;
		
		private KRLExpressionCollection dimensions;
		
		private KRLExpression initExpression;
		private KRLTypeReference type;

#region Constructors for KRLMemberVariable

		/// <summary>
		/// The base constructor sets an empty name; the type field stays null here.
		/// </summary>
		public KRLMemberVariable()
		{
		}
		
		public KRLMemberVariable(Type type, string name)
		{
			// A runtime Type maps arrays to their element type and rank, and other types to their
			// full name.
			this.type = new KRLTypeReference(type);
			this.name = name;
		}
		
		public KRLMemberVariable(string type, string name)
		{
			// A string type is parsed by KRLTypeReference, so "INT[]" becomes an array reference
			// of rank 1 with element type "INT".
			this.type = new KRLTypeReference(type);
			this.name = name;
		}
		
		public KRLMemberVariable(KRLTypeReference type, string name)
		{
			this.type = type;
			this.name = name;
		}
#endregion

#region Public Properties for KRLMemberVariable
		public KRLArrayElementAssignStatementCollection ArrayElementAssignments
		{
			get
			{
				if(arrayElementAssignments == null)
				{
					arrayElementAssignments = new KRLArrayElementAssignStatementCollection();
				}
				return arrayElementAssignments;
			}
		}
		
		public KRLExpressionCollection Dimensions
		{
			get
			{
				if(dimensions == null)
				{
					dimensions = new KRLExpressionCollection();
				}
				return dimensions;
			}
		}
		
		public KRLExpression InitExpression
		{
			get
			{
				return initExpression;
			}
			set
			{
				initExpression = value;
			}
		}
		
		public override bool IsDataMember
		{
			get
			{
				return true;
			}
			set
			{
				throw new NotSupportedException("IsDataMember can't be set for a KRLMemberVariable");
			}
		}
		
		public KRLTypeReference Type
		{
			get
			{
				if(type == null)
				{
					type = new KRLTypeReference(string.Empty);
				}
				return type;
			}
			set
			{
				type = value;
			}
		}
#endregion

	}
}
