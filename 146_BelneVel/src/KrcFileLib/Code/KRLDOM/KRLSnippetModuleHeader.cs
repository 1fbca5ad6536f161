/*
 * A module header that replaces the generated header lines with fixed raw text. It returns empty
 * when the text is null and ignores all base flags.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLSnippetModuleHeader : KRLModuleHeader
	{
		private string text;

		#region Constructors for KRLSnippetModuleHeader

		public KRLSnippetModuleHeader(string text)
		{
			this.text = text;
		}
#endregion

		#region Public Properties for KRLSnippetModuleHeader

		public override string Text
		{
			get
			{
				if (text != null)
				{
					return this.text;
				}
				return string.Empty;
			}
		}
#endregion
	}
}
