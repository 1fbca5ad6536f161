using System;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
	#region Type: InterbusSignal

	/// <summary>
	/// Dok für <see cref="InterbusSignal" />.
	/// </summary>
	internal class InterbusSignal : IComparable<InterbusSignal>
	{
		/// <summary>
		/// Gibt den <see cref="IsSlave" /> zurück oder legt diesen fest.
		/// </summary>
		internal Boolean IsSlave{ get; set; }

		/// <summary>
		/// Gibt den <see cref="Type" /> zurück oder legt diesen fest.
		/// </summary>
		internal InterbusSignalType Type{ get; set; }

		/// <summary>
		/// Gibt die <see cref="ProcessData" /> zurück oder legt diese fest.
		/// </summary>
		internal InterbusData ProcessData{ get; set; }

		/// <summary>
		/// Gibt den <see cref="Bus" /> zurück oder legt diesen fest.
		/// </summary>
		internal InterbusData Bus{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="InterbusSignal" />-Klasse.
		/// </summary>
		[UseAsMockUp]
		public InterbusSignal() {}

		#endregion

		#region Methoden

		/// <seealso cref="Object.Equals(Object)" />
		public override Boolean Equals( Object obj ) {
			// A null or a non-InterbusSignal object is never equal to a signal.
			InterbusSignal other = obj as InterbusSignal;
			if( other == null ) {
				return false;
			}

			// Two signals count as equal when process data offset and byte width match, and type,
			// direction, slave flag and bus offset are ignored. GetHashCode does not follow this
			// rule, so hash-based collections will not treat such signals as equal.
			return ProcessData.ByteOffset == other.ProcessData.ByteOffset &&
					Type.ByteWidth == other.Type.ByteWidth;
		}

		/// <summary>
		/// Erstellt einen hashwert für das Element.
		/// </summary>
		/// <returns>Hashwert.</returns>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <seealso cref="IComparable{T}.CompareTo(T)" />
		public Int32 CompareTo( InterbusSignal other ) {
			// Signals are ordered by process data offset and then by byte width, which is the
			// order the merge passes in InterbusInstance depend on.
			if( ProcessData.ByteOffset == other.ProcessData.ByteOffset ) {
				return Type.ByteWidth.CompareTo( other.Type.ByteWidth );
			}

			// CompareTo does not check other for null.
			return ProcessData.ByteOffset.CompareTo( other.ProcessData.ByteOffset );
		}

		#endregion
	}

	#endregion
}
