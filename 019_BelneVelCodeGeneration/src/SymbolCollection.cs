/*
 * Keeps Symbol entries in insertion order and looks them up by Source alone or by Source and
 * Target, returning the first match or null. RemoveAllFor drops every symbol of one controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.CodeGeneration
{
	[CLSCompliant(false)]
	public class SymbolCollection : IEnumerable<Symbol>
	{
		readonly List <Symbol> symbols;

		public SymbolCollection()
		{
			symbols = new List<Symbol>();
		}

		#region IEnumerable<Symbol> Members

		IEnumerator<Symbol> IEnumerable<Symbol>.GetEnumerator()
		{
			return symbols.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			// Goes through the explicit generic implementation, so both enumerators walk the same
			// list.
			return ((IEnumerable<Symbol>)this).GetEnumerator();
		}

		#endregion

		public void AddSymbol(Symbol codegenerationInfo)
		{
			symbols.Add(codegenerationInfo);
		}

		public Symbol Find(string source)
		{
			return symbols.Find(sym => sym.Source == source);
		}

		public Symbol Find(string source, IDeviceController target)
		{
			return symbols.Find(sym => sym.Source == source && sym.Target == target);
		}

		public void RemoveAllFor(IDeviceController target)
		{
			symbols.RemoveAll(sym => sym.Target == target);
		}
	}
}
