/*
 * Abstract base for statement nodes, adding an optional source location to the user data inherited
 * from KRLObject.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public abstract class KRLStatement : KRLObject
	{
		private KRLLinePragma linePragma;
#region Public Properties for KRLStatement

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
#endregion
	}
}
