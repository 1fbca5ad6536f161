using System.Runtime.InteropServices;

namespace BelneVel.VWCodeGenerator.Interfaces
{
	/// <summary>
	/// VWUserService interface definition
	/// </summary>
	[Guid("C87A4B3D-91CC-457a-AA87-9B4F93F780B1")]
	[ComVisible(true)]
	public interface IVWUserService
	{
		/// <summary>
		/// Inits the VW user.
		/// </summary>
		[DispId(50001)]
		void InitVWUser();

		/// <summary>
		/// Sets the VW ini path.
		/// </summary>
		/// <param name="path">The path.</param>
		[DispId(50002)]
		void SetVWUserIniPath(string path);

		/// <summary>
		/// Gets the VW user ILF.
		/// </summary>
		/// <param name="param">The param.</param>
		/// <returns>A string which reflects the ILF.</returns>
		[DispId(50003)]
		string GetVWUserILF(string param);

		/// <summary>
		/// Cancels the inline form.
		/// </summary>
		[DispId(50004)]
		void CancelInlineForm();

		/// <summary>
		/// Changeds the inline form.
		/// </summary>
		/// <param name="nCallbackFlags">The callback flags</param>
		/// <param name="szParam">The sz param.</param>
		/// <param name="szFileName">Name of the sz file.</param>
		/// <param name="nLineNo">The line no.</param>
		/// <param name="szCmd">The command.</param>
		/// <param name="strVariant">The variant.</param>
		/// <param name="szRevision">The revision.</param>
		[DispId(50005)]
		void ChangedInlineForm(ref int nCallbackFlags,
							   ref string szParam,
							   string szFileName,
							   short nLineNo,
							   ref string szCmd,
							   ref string strVariant,
							   string szRevision);

		/// <summary>
		/// Gets the inline form.
		/// </summary>
		/// <param name="strForm">The form string.</param>
		/// <param name="nCallbackFlags">The callback flags</param>
		/// <param name="szParam">The string param.</param>
		/// <param name="szFileName">Name of the source file.</param>
		/// <param name="nLineNo">The line no.</param>
		/// <param name="nEdMode">The editing mode.</param>
		/// <param name="strCmd">The command.</param>
		/// <param name="strVariant">The variant.</param>
		/// <param name="strRevision">The revision.</param>
		[DispId(50006)]
		void GetInlineForm(ref string strForm,
						   ref int nCallbackFlags,
						   string szParam,
						   string szFileName,
						   short nLineNo,
						   short nEdMode,
						   ref string strCmd,
						   ref string strVariant,
						   ref string strRevision);

		/// <summary>
		/// Gets the kirl code.
		/// </summary>
		/// <param name="strline">The line.</param>
		/// <param name="strFileName">Name of the string file.</param>
		/// <param name="strSearch">The search string.</param>
		/// <param name="nCallbackFlags">The callback flags</param>
		/// <param name="nMode">The mode.</param>
		[DispId(50007)]
		void GetKirlCode(ref string strline,
						 ref string strFileName,
						 ref string strSearch,
						 ref int nCallbackFlags,
						 short nMode);

		/// <summary>
		/// Gets the SKB.
		/// </summary>
		/// <param name="strSKB">The softkey bar string.</param>
		/// <param name="nEdMode">The editing mode.</param>
		[DispId(50008)]
		void GetSKB(ref string strSKB,
					short nEdMode);

		/// <summary>
		/// Inlines the form got focus.
		/// </summary>
		/// <param name="nCallbackFlags">The callback flags</param>
		/// <param name="nField">The field.</param>
		[DispId(50009)]
		void InlineFormGotFocus(ref int nCallbackFlags,
								short nField);

		/// <summary>
		/// Determines whether [is allowed] [the specified n callback flags].
		/// </summary>
		/// <param name="nCallbackFlags">The callback flags</param>
		/// <param name="szParam">The size param.</param>
		/// <param name="szSourceFileName">Name of the sz source file.</param>
		/// <param name="szDestFileName">Name of the sz destination file.</param>
		/// <param name="nLineNo">The line no.</param>
		/// <param name="nEdMode">The editing mode.</param>
		/// <param name="szCmd">The command.</param>
		/// <param name="szVariant">The variant.</param>
		/// <param name="szRevision">The revision.</param>
		/// <param name="nMode">The mode.</param>
		/// <returns><c>true</c> if download is allowed; <c>false</c> otherwise.</returns>
		[DispId(50010)]
		bool IsAllowed(
			ref int nCallbackFlags,
			string szParam,
			string szSourceFileName,
			string szDestFileName,
			short nLineNo,
			short nEdMode,
			string szCmd,
			string szVariant,
			string szRevision,
			short nMode);

		/// <summary>
		/// Gets the paramache string.
		/// </summary>
		/// <param name="szParam">The sz param.</param>
		[DispId(50011)]
		string GetParamString(
			string szParam);

		/// <summary>
		/// Gets the vw user fold string.
		/// </summary>
		/// <param name="szParam">The sz param.</param>
		[DispId(50012)]
		string GetVWUserFoldString(
			string szParam);
	}
}
