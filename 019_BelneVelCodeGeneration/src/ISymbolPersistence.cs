namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Interface to handle the saving of a symbol table
	/// </summary>
	public interface ISymbolPersistence
	{
		/// <summary>
		/// Saves the synmbol table.
		/// </summary>
		void SaveSymbols();
	}
}
