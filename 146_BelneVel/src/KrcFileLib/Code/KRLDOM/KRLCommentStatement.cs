/*
 * A statement node that wraps a comment object, either supplied directly or built from text and a
 * fold flag.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	
	public class KRLCommentStatement : KRLStatement
	{
		private KRLComment comment;
		
#region Constructors for KRLCommentStatement

		/// <summary>
		/// Leaves Comment null until it is set.
		/// </summary>
		public KRLCommentStatement()
		{
		}
		
		public KRLCommentStatement(KRLComment comment)
		{
			this.comment = comment;
		}
		
		/// <summary>
		/// Comments created from text alone get the fold flag false.
		/// </summary>
		public KRLCommentStatement(string text) : this(text, false)
		{
		}
		
		public KRLCommentStatement(string text, bool isFold)
		{
			comment = new KRLComment(text, isFold);
		}
#endregion

#region Public Properties for KRLCommentStatement

		public KRLComment Comment
		{
			get
			{
				return comment;
			}
			set
			{
				comment = value;
			}
		}
#endregion
	}
}
