using System;
using System.Xml.Serialization;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
	#region Type: InterbusSignalType

	/// <summary>
	/// Dok für <see cref="InterbusSignalType" />.
	/// </summary>
	internal class InterbusSignalType
	{
		/// <summary>
		/// Gibt den <see cref="InOutType" /> zurück oder legt diesen fest.
		/// </summary>
		[XmlAttribute("inoutType")]
		internal InOutType InOutType{ get; set; }

		/// <summary>
		/// Gibt die <see cref="Direction" /> zurück oder legt diese fest.
		/// </summary>
		[XmlAttribute("direction")]
		internal InterbusSignalDirection Direction{ get; set; }

		/// <summary>
		/// Gibt die <see cref="ByteWidth" /> zurück oder legt diese fest.
		/// </summary>
		[XmlAttribute("byteWidth")]
		internal UInt16 ByteWidth{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="InterbusSignalType" />-Klasse.
		/// </summary>
		[UseAsMockUp]
		internal InterbusSignalType() {}

		#endregion
	}

	#endregion
}
