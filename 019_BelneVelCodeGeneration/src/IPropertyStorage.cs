using JetBrains.Annotations;

namespace BelneVel.CodeGeneration
{
	using System;

	/// <summary>
	/// Schnittstelle zu einer hierarchischen Attributtabelle
	/// </summary>
	public interface IPropertyStorage
	{
        /// <summary>
        /// Liefert oder hintzfuegt ein Attribut mit dem Schlussel <c>property</c>.
        /// <para>
        /// Ist <c>null</c> im Geber, so wird es als Fehlend zur黚ergeben.
        /// </para>
        /// <para>
        /// Ist der Implementierer sequential, also eine Liste, so muss der von ihm verwendete Schlussel
        /// ***exakt*** als Zahl aufgebaut sein. ***exakt*** hei顸: Keine Buchstaben! D.h. "01" ist unzulaessig, 
        /// korrekt ist"1". Tipps: Als Anhalt dient der Konverter <c>System.Convert.ToInt32(x)</c>.
        /// Das Parsing wird unter der Angabe <c>System.Globalization.NumberStyles.None</c> durchgef黨rt. 
        /// </para>
        /// </summary>
        [CanBeNull]
        object this[[NotNull] string property] { get; set; }
	}
}
