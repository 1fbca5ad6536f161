/*
 * A statement node that jumps to a named label. The label is stored as given, with no check that a
 * matching label exists.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLGotoStatement : KRLStatement
	{
		private string label;
		public KRLGotoStatement(string label)
		{
			Label = label;
		}
#region Public Properties for KRLGotoStatement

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
