/*
 * A type member given as raw text, with an explicit flag saying whether it is a data member.
 * Unlike the other members, its IsDataMember can be set. Null text reads back as empty.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLSnippetTypeMember : KRLTypeMember
	{
		private bool isDataMember;
		private string text;

#region Constructors for KRLSnippetTypeMember

		public KRLSnippetTypeMember(bool isDataMember)
		{
			this.isDataMember = isDataMember;
		}
		
		public KRLSnippetTypeMember(string text, bool isDataMember) : this(isDataMember)
		{
			this.text = text;
		}
#endregion

#region Public Properties for KRLSnippetTypeMember

		public override bool IsDataMember
		{
			get
			{
				return isDataMember;
			}
			set
			{
				isDataMember = value;
			}
		}
		
		public string Text
		{
			get
			{
				if (text != null)
				{
					return this.text;
				}
				return string.Empty;
			}
			set
			{
				text = value;
			}
		}
#endregion
	}
}
