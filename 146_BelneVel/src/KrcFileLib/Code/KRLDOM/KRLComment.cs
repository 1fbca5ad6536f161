namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	using BelneVel.KrcFileLib.Code.KRLDOM;

	/// <summary>
	/// <para>
	/// Represents a comment.
	/// </para>
	/// </summary>
	public class KRLComment : KRLObject
	{
		/// <summary>
		/// IsFold marks the comment as a fold marker rather than plain text; it defaults to false.
		/// </summary>
		private bool isFold;
		private string text;

		public KRLComment()
		{
		}

		public KRLComment(string text) : this(text, false)
		{
		}

		public KRLComment(string text, bool isFold)
		{
			this.text = text;
			this.isFold = isFold;
		}

		/// <summary>
		/// Is Fold?
		/// </summary>
		public bool IsFold
		{
			get
			{
				return this.isFold;
			}
			set
			{
				this.isFold = value;
			}
		}

		/// <summary>
		/// Gets or sets the comment text.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}
	}
}
