using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Class for persistence of symbols.
	/// </summary>
	class SymbolPersistence : ISymbolPersistence
	{
		const string symbolTablePersistenceName = "SymbolTable";
		readonly IMemento symbols;
		readonly IObjectStore store;
		readonly PersistentStorage pers;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="store">Platform object store.</param>
		/// <param name="symbols">Memento of symbol table.</param>
		public SymbolPersistence(IObjectStore store, IMemento symbols)
		{
			this.store = store;
			this.symbols = symbols;
			pers = new PersistentStorage(store);
		}

		#region ISymbolPersistence Members

		/// <summary>
		/// Load the symbol table.
		/// </summary>
		public void LoadSymbols()
		{
			// When nothing was stored yet the load yields null, and the table keeps its current
			// contents instead of being cleared.
			object memento = pers.Load(symbolTablePersistenceName);
			if (memento != null)
			{
				symbols.SetMemento(memento, store.DomainObjectManager);
			}
		}

		/// <summary>
		/// Save the symbol table.
		/// </summary>
		public void SaveSymbols()
		{
			// The whole table is written under one fixed name, so each save replaces the previous
			// one.
			pers.Save(symbols.GetMemento(store.DomainObjectManager), symbolTablePersistenceName);
		}

		#endregion
	}
}
