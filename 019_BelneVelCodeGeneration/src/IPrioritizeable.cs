using System;

namespace BelneVel.CodeGeneration
{
	/// <summary>
	/// Schnittstelle f黵 priorisierte Objekte.
	/// <para>
	/// Handlingmtyp f黵 IPlugInSource
	/// </para>
	/// </summary>
	public interface IPrioritizeable : IComparable<IPrioritizeable>, IComparable
	{
		/// <summary>
		/// Gets or sets die Prioritaet
		/// </summary>
		int Priority { get; set; }
	}
}
