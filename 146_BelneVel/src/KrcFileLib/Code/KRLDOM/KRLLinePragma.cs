/*
 * Records a source file name and line number for a statement or member. Both are settable and
 * stored without validation, so a null name or a negative line is accepted.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLLinePragma
	{
		private string fileName;
		
		private int lineNumber;

		#region Constructors for KRLLinePragma
		public KRLLinePragma(string fileName, int lineNumber)
		{
			FileName = fileName;
			LineNumber = lineNumber;
		}
#endregion
		#region Public Properties for KRLLinePragma
public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}
		
		public int LineNumber
		{
			get
			{
				return lineNumber;
			}
			set
			{
				lineNumber = value;
			}
		}
#endregion
	}
}
