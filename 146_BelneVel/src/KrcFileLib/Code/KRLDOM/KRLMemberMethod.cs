/*
 * A method member of a type, with a return type, a parameter collection and a statement
 * collection. Parameters and statements are filled lazily: the first read of either property
 * raises its populate event once, so a handler can fill the collection before it is returned.
 */
using System;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	
	public class KRLMemberMethod : KRLTypeMember
	{
		private KRLParameterDeclarationExpressionCollection parameters;
		
		private bool populatedParameters;
		
		private bool populatedStatements;
		
		private KRLTypeReference returnType;
		
		private KRLStatementCollection statements;
		
		public event EventHandler PopulateParameters;
		
		public event EventHandler PopulateStatements;

#region Constructors for KRLMemberMethod
		public KRLMemberMethod() : this(string.Empty)
		{
		}
		
		public KRLMemberMethod(string name) : base(name)
		{
			parameters = new KRLParameterDeclarationExpressionCollection();
			statements = new KRLStatementCollection();
		}
#endregion

#region Public Properties for KRLMemberMethod

		public override bool IsDataMember
		{
			get
			{
				// Compares for equality, so only an attribute value of exactly Extern counts as a
				// data member.
				return Attributes == MemberAttributes.Extern;
			}
			set
			{
				throw new NotSupportedException("IsDataMember can't be set for a KRLMemberMethod");
			}
		}
		
		public KRLParameterDeclarationExpressionCollection Parameters
		{
			get
			{
				if (!populatedParameters)
				{
					// The flag is set before the event is raised, so a handler that reads
					// Parameters again does not re-raise it. A handler attached after the first
					// read is never called.
					populatedParameters = true;
					if (PopulateParameters != null)
					{
						PopulateParameters(this, EventArgs.Empty);
					}
				}
				return parameters;
			}
		}
		
		public KRLTypeReference ReturnType
		{
			get
			{
				return returnType;
			}
			set
			{
				returnType = value;
			}
		}
		
		public KRLStatementCollection Statements
		{
			get
			{
				if (!populatedStatements)
				{
					populatedStatements = true;
					if (PopulateStatements != null)
					{
						PopulateStatements(this, EventArgs.Empty);
					}
				}
				return statements;
			}
		}
#endregion

	}
}
