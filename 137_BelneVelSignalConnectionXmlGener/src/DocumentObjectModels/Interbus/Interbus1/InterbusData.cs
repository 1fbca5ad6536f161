using System;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
	#region Type: InterbusData

	/// <summary>
	/// Dok für <see cref="InterbusData" />.
	/// </summary>
	internal class InterbusData
	{
		/// <summary>
		/// Gibt die <see cref="ByteOffset" /> zurück oder legt diese fest.
		/// </summary>
		internal UInt16 ByteOffset{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="InterbusData" />-Klasse.
		/// </summary>
		[UseAsMockUp]
		internal InterbusData() {}

		#endregion
	}

	#endregion
}
