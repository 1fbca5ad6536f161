/*
 * A module whose body is held as raw text rather than members, with an optional data flag. It uses
 * the default source type and header, and null text reads back as empty.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLSnippetModule : KRLModule
	{
		private string text;

		#region Constructors for KRLSnippetModule

		public KRLSnippetModule(string name, string text) : this(name, text, false)
		{
		}
		
		public KRLSnippetModule(string name, string text, bool hasData) : base(name)
		{
			this.text = text;
			HasData = hasData;
		}
#endregion

		#region Public Properties for KRLSnippetModule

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
