/*
 * Abstract base for members of a type, holding a name, attribute flags, comments and an optional
 * source location. Each subclass decides what IsDataMember means and whether it can be set. The
 * name reads back as empty when null, and the comment collection is created once in the
 * constructor and cannot be replaced.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	
	public abstract class KRLTypeMember
	{
		protected MemberAttributes attributes;
		
		protected KRLCommentStatementCollection comments;
		
		protected KRLLinePragma linePragma;
		protected string name;
#region Constructors for KRLTypeMember

		public KRLTypeMember() : this(string.Empty)
		{
		}
		
		public KRLTypeMember(string name)
		{
			this.name = name;
			attributes = MemberAttributes.None;
			comments = new KRLCommentStatementCollection();
		}
#endregion
#region Abstract decelerations for KRLTypeMember
		public abstract bool IsDataMember
		{
			get;
			set;
		}
		#endregion


		#region Public Properties for KRLTypeMember

		public MemberAttributes Attributes
		{
			get
			{
				return attributes;
			}
			set
			{
				attributes = value;
			}
		}
		
		public KRLCommentStatementCollection Comments
		{
			get
			{
				return comments;
			}
		}
		
		public KRLLinePragma LinePragma
		{
			get
			{
				return linePragma;
			}
			set
			{
				linePragma = value;
			}
		}
		
		public string Name
		{
			get
			{
				if (name != null)
				{
					return this.name;
				}
				return string.Empty;
			}
			set
			{
				name = value;
			}
		}
#endregion

	}
}
