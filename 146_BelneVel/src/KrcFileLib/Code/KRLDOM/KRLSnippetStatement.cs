/*
 * A statement node that holds raw code text to be used as is; null text reads back as an empty
 * string.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLSnippetStatement : KRLStatement
	{
		private string text;

#region Constructors for KRLSnippetStatement

		public KRLSnippetStatement(string text)
		{
			this.text = text;
		}
#endregion

#region Public Properties for KRLSnippetStatement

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
