namespace BelneVel.KRCModel.Language
{
	using System;

	/// <summary>
	/// überwacht Sprachänderungen.
	/// </summary>
	public class LanguageChangedEventArgs : EventArgs
	{
		/// <summary>
		/// gültige LangID
		/// </summary>
		public readonly ushort LanguageID;
		/// <summary>
		/// gültige Zeichensatzcode
		/// </summary>
		public readonly short CurrentCharsetCode;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="langID">LangID</param>
		/// <param name="currentCharsetCode">gültige Zeichensatzcode</param>
		public LanguageChangedEventArgs(ushort langID, short currentCharsetCode)
		{
			this.LanguageID = langID;
			this.CurrentCharsetCode = currentCharsetCode;
		}
	}
}
