using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using System;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// The SymbolTable class.
	/// </summary>
	[CLSCompliant(false)]
	public class SymbolTable : ISymbolTable, IMemento
	{
		/// <summary>
		/// Maps each domain object to its symbols; a key exists only once at least one symbol was
		/// added for it.
		/// </summary>
		readonly Dictionary<IDomainObject, SymbolCollection> table;
		/// <summary>
		/// Stamped onto every symbol added through AddVariableName, so set it before generating
		/// names for a controller.
		/// </summary>
		IDeviceController targetController;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SymbolTable()
		{
			table = new Dictionary<IDomainObject, SymbolCollection>();
		}

		/// <summary>
		/// Delivers current target controller.
		/// </summary>
		public IDeviceController TargetController
		{
			get
			{
				return targetController;
			}

			set
			{
				targetController = value;
			}
		}

		/// <summary>
		/// Checks if there exists a symbol in the table for the <i>target</i>.
		/// </summary>
		/// <param name="target">Some domain object.</param>
		public bool HasSymbolFor(IDomainObject target)
		{
			return table.ContainsKey(target);
		}

		/// <summary>
		/// HasSymbolsWithTarget
		/// </summary>
		public bool HasSymbolsWithTarget(IDeviceController target)
		{
			// Linear scan over all symbols of all objects; cost grows with the whole table.
			foreach (KeyValuePair<IDomainObject, SymbolCollection> keyValuePair in table) 
			{
				foreach(Symbol symbol in keyValuePair.Value) 
				{
					if(symbol.Target == target) return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Adds a <see langword="Symbol"/> to the table.
		/// </summary>
		/// <param name="target">Target domain object.</param>
		/// <param name="codegenerationInfo">The <see langword="Symbol"/>.</param>
		public void AddSymbol(IDomainObject target, Symbol codegenerationInfo)
		{
			// Creates the collection lazily so HasSymbolFor stays false for objects that never got
			// a symbol.
			if (!HasSymbolFor(target))
			{
				table[target] = new SymbolCollection();
			}
			table[target].AddSymbol(codegenerationInfo);
		}

		/// <summary>
		/// Searches for the <see langword="SymbolCollection"/>
		/// for the given <i>target</i>the in target table.
		/// </summary>
		/// <param name="target">Any domain object.</param>
		/// <returns>The <see langword="SymbolCollection"/>, <see langword="null"/>
		/// if no SymbolCollection exists.</returns>
		public SymbolCollection GetSymbolsFor(IDomainObject target)
		{
			SymbolCollection result;
			table.TryGetValue(target, out result);

			return result;
		}

		/// <summary>
		/// Deletes the saved symbols for a certain target.
		/// </summary>
		public void DeleteSavedFor(IDeviceController target)
		{
			// Emptied collections stay in the table, so HasSymbolFor can still be true afterwards.
			foreach (KeyValuePair<IDomainObject, SymbolCollection> keyValuePair in table)
			{
				keyValuePair.Value.RemoveAllFor(target);
			}
		}

		#region ISymbolTable Members

		public bool ExistsVariableName(IDomainObject domainObject, string propertyName)
		{
			return HasSymbolFor(domainObject) && GetSymbolsFor(domainObject).Find(propertyName) != null;
		}

		/// <summary>
		/// Throws NullReferenceException when the object has no collection or no symbol matches
		/// both source and controller.
		/// </summary>
		public string GetVariableNameForController(IDeviceController controller, IDomainObject domainObject,
			string propertyName)
		{
			return GetSymbolsFor(domainObject).Find(propertyName, controller).VariableName;
		}

		/// <summary>
		/// Takes the first match for any controller; throws when none exists, so check
		/// ExistsVariableName first.
		/// </summary>
		public string GetVariableName(IDomainObject domainObject, string propertyName)
		{
			return GetSymbolsFor(domainObject).Find(propertyName).VariableName;
		}

		public void AddVariableName(IDomainObject domainObject, string propertyName, string variableName)
		{
			AddSymbol(domainObject, new Symbol(variableName, propertyName, TargetController));
		}

		#endregion

		#region IMemento Members

		/// <summary>
		/// Each entry is {object path, variable name, source, controller path}, the order
		/// GetMemento writes.
		/// </summary>
		public void SetMemento(object memento, IDomainObjectManager translator)
		{
			// Replaces the whole table rather than merging into it.
			table.Clear();
			var symbols = (IList<string[]>) memento;
			foreach (var symbol in symbols)
			{
				AddSymbol(translator.GetDomainObject(symbol[0]),
				          new Symbol(symbol[1], symbol[2], (IDeviceController) translator.GetDomainObject(symbol[3])));
			}
		}

		public object GetMemento(IDomainObjectManager translator)
		{
			IList<string[]> symbols = new List<string[]>();
			// Objects whose path cannot be resolved are left out, as are symbols without a
			// controller or variable name.
			foreach (KeyValuePair<IDomainObject, SymbolCollection> keyValuePair in table)
			{
				string targetPath = translator.GetPath(keyValuePair.Key);

				if (string.IsNullOrEmpty(targetPath)) continue;

				foreach (Symbol symbol in keyValuePair.Value)
				{
					if (symbol.Target == null) continue;
					if (string.IsNullOrEmpty(symbol.VariableName)) continue;
					if (string.IsNullOrEmpty(symbol.VariableName)) continue;
					symbols.Add(new[] {targetPath, symbol.VariableName, symbol.Source, translator.GetPath(symbol.Target)});
				}
			}
			return symbols;
		}

		#endregion
	}
}
