/*
 * A statement node that marks a named position by a label string, which KRLGotoStatement refers to
 * by the same string.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	public class KRLLabelStatement : KRLStatement
	{
		private string label;
		
#region Constructors for KRLLabelStatement

		public KRLLabelStatement(string label)
		{
			Label = label;
		}
#endregion
#region Public Properties for KRLLabelStatement

		public string Label
		{
			get
			{
				return label;
			}
			set
			{
				label = value;
			}
		}
#endregion
	}
}
