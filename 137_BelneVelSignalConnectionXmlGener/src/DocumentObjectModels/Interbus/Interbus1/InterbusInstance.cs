/*
 * Builds the signal list for one Interbus bus instance, which the Interbus roots then write out.
 * The constructor collects the signals of every device under the instance's communication DTM and
 * turns their bit values into byte offsets and widths. It drops duplicates and sorts the list by
 * process-data offset, then width. It then keeps only the widest digital signal at each
 * process-data offset. Finally Optimize merges touching or overlapping digital signals, once for
 * inputs and once for outputs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Syritia.SignalConnection;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.Interbus1
{
	#region Type: InterbusInstance

	/// <summary>
	/// Dok für <see cref="InterbusInstance" />.
	/// </summary>
	internal class InterbusInstance
	{
		/// <summary>
		/// Gibt den <see cref="BusInstanceName" /> zurück oder legt diesen fest.
		/// </summary>
		[XmlAttribute("busInstanceName")]
		internal String BusInstanceName{ get; set; }

		/// <summary>
		/// Gibt die <see cref="Signals" /> zurück oder legt diese fest.
		/// </summary>
		[XmlArray("Signals")]
		[XmlArrayItem("Signal")]
		internal Collection<InterbusSignal> Signals{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="InterbusInstance" />-Klasse.
		/// </summary>
		[UseAsMockUp]
		internal InterbusInstance() {}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="InterbusInstance" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="instance" />
		[UseAsMockUp]
		internal InterbusInstance( IXmlGenerationContext context, IBusInstance instance ) {
			if( instance == null ) {
				throw new ArgumentNullException( "instance" );
			}

			BusInstanceName = instance.Name;

			List<InterbusSignal> signals = new List<InterbusSignal>();
			foreach( IProjectNode dtm in instance.CommunicationDtm.Children ) {
				foreach( IDtmProxy child in dtm.Children ) {
					foreach( IFdtSignal sig in context.GetSignalsForDtm( child ) ) {
						// Bit offsets become byte offsets by shifting right by three (bit 17 gives
						// byte 2). The byte width rounds the bit width up, so 12 bits gives (12 +
						// 7) >> 3 = 2.
						IBusAddress addr = context.GetAddress( sig );

						InterbusSignal signal = new InterbusSignal()
						{
							Bus = new InterbusData() {ByteOffset = (ushort)( addr.BusOffset >> 3 )},
							IsSlave = ( (IProjectNode)sig.ParentDtm ).OriginalName.StartsWith( "LANDALIA Slave Proxy" ),
							ProcessData = new InterbusData() {ByteOffset = (ushort)( addr.MemoryOffset >> 3 )},
							Type = new InterbusSignalType()
							{
								ByteWidth = (ushort)( ( ConnectionHelper.GetBitWidth( sig ) + 7 ) >> 3 ),
								Direction = sig.IOType == IOType.Input ? InterbusSignalDirection.Input : InterbusSignalDirection.Output,
								InOutType = ConversionHelper.IsAnalog( sig.DataType ) ? InOutType.Analog : InOutType.Digital
							}
						};

						// Equals compares only the process-data byte offset and byte width, so a
						// signal that repeats both values is skipped.
						int count = signals.Count;
						Boolean doContinue = false;
						for( int s = 0; s < count; s++ ) {
							if( signals[ s ].Equals( signal ) ) {
								doContinue = true;
								break;
							}
						}

						if( doContinue ) {
							continue;
						}

						signals.Add( signal );
					}
				}
			}

			// The steps below need this order, because they compare each signal only with the one
			// before it.
			signals.Sort();

			InterbusSignal oldSignal = null;

			// This loop runs over a copy because it removes items from signals. After sorting, an
			// earlier digital signal with the same offset has an equal or smaller width. For
			// example, of (4, width 1) and (4, width 2), only width 2 stays.
			foreach( InterbusSignal sig in signals.ToArray() ) {
				if( sig.Type.InOutType != InOutType.Digital ) {
					continue;
				}

				if( oldSignal == null ) {
					oldSignal = sig;

					continue;
				}

				if( oldSignal.ProcessData.ByteOffset == sig.ProcessData.ByteOffset ) {
					signals.Remove( oldSignal );
				}

				oldSignal = sig;
			}

			Optimize( signals, InterbusSignalDirection.Input );
			Optimize( signals, InterbusSignalDirection.Output );

			Signals = new Collection<InterbusSignal>( signals );
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Removes merged signals from the list it is given and widens the first signal of each run
		/// in place.
		/// </summary>
		private static void Optimize( List<InterbusSignal> signals, InterbusSignalDirection direction ) {
			List<InterbusSignal> optimizedSignals = new List<InterbusSignal>();

			foreach( InterbusSignal signal in signals ) {
				if( signal.Type.Direction != direction ) {
					continue;
				}

				if( signal.Type.InOutType != InOutType.Digital ) {
					continue;
				}

				optimizedSignals.Add( signal );
			}

			InterbusSignal oldSignal = null;
			foreach( InterbusSignal signal in optimizedSignals ) {
				if( oldSignal == null ) {
					oldSignal = signal;
					continue;
				}

				// A gap starts a new run. Touching ranges merge: old offset 2 with width 1 ends at
				// 3, and 3 < 3 is false.
				if( oldSignal.ProcessData.ByteOffset + oldSignal.Type.ByteWidth < signal.ProcessData.ByteOffset ) {
					oldSignal = signal;
					continue;
				}

				// Signals are never merged across the slave and master boundary.
				if( oldSignal.IsSlave != signal.IsSlave ) {
					oldSignal = signal;
					continue;
				}

				// For old (2, width 1) and next (3, width 2), the width becomes max(3, 5) − 2 = 3.
				// oldSignal stays the same, so a run keeps growing.
				oldSignal.Type.ByteWidth = (ushort)( Math.Max( oldSignal.ProcessData.ByteOffset + oldSignal.Type.ByteWidth, signal.ProcessData.ByteOffset + signal.Type.ByteWidth ) - oldSignal.ProcessData.ByteOffset );

				signals.Remove( signal );
			}
		}

		#endregion
	}

	#endregion
}
