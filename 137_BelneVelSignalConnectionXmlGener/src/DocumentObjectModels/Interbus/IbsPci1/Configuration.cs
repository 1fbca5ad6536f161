using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Interbus.IbsPci1
{
	#region Type: Configuration

	/// <summary>
	/// Dok für <see cref="Configuration" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class Configuration : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="SwapMasterBytes" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean SwapMasterBytes{ get; set; }

		/// <summary>
		/// Gibt das <see cref="ContinueWithWarn" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean ContinueWithWarn{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Dumpfile" /> zurück oder legt dieses fest.
		/// </summary>
		internal String Dumpfile{ get; set; }

		/// <summary>
		/// Gibt das <see cref="MasterUsed" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean MasterUsed{ get; set; }

		/// <summary>
		/// Gibt das <see cref="ErrAutoQuitPf" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean ErrAutoQuitPf{ get; set; }

		/// <summary>
		/// Gibt das <see cref="ErrClearMpmOut" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean ErrClearMpmOut{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Watchdog" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Watchdog{ get; set; }

		/// <summary>
		/// Gibt das <see cref="ErrRetryTime" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 ErrRetryTime{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Reset" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Reset{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="Configuration" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal Configuration( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// Each value is read once, when the object is built, through the get methods on
			// dtmProxy.
			this.SwapMasterBytes = dtmProxy.GetConfigurationSwapMasterBytes();
			this.ContinueWithWarn = dtmProxy.GetConfigurationContinueWithWarn();
			this.Dumpfile = dtmProxy.GetConfigurationDumpfile();
			this.MasterUsed = dtmProxy.GetConfigurationMasterUsed();
			this.ErrAutoQuitPf = dtmProxy.GetConfigurationErrAutoQuitPf();
			this.ErrClearMpmOut = dtmProxy.GetConfigurationErrClearMpmOut();
			this.Watchdog = dtmProxy.GetConfigurationWatchdog();
			this.ErrRetryTime = dtmProxy.GetConfigurationErrRetryTime();
			this.Reset = dtmProxy.GetConfigurationReset();
		}

		#endregion

		#region Interfaces

		#region IXmlSerializable

		/// <seealso cref="IXmlSerializable.GetSchema" />
		public XmlSchema GetSchema() {
			// Returning null is what IXmlSerializable expects when no schema is supplied through
			// this method.
			return null;
		}

		/// <seealso cref="IXmlSerializable.ReadXml" />
		public void ReadXml( XmlReader reader ) {
			// This DOM is only written to XML and is never read back from it.
			throw new NotSupportedException();
		}

		/// <seealso cref="IXmlSerializable.WriteXml" />
		public void WriteXml( XmlWriter writer ) {
			// The element and attribute names are upper case to match the controller schema, and
			// their order sets the order of the attributes in the output.
			writer.WriteStartElement( "CONFIGURATION" );
			writer.WriteStartAttribute( "SWAP_MASTER_BYTES" );
			writer.WriteValue( this.SwapMasterBytes );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "CONTINUE_WITH_WARN" );
			writer.WriteValue( this.ContinueWithWarn );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "DUMPFILE" );
			// WriteValue is given a string here, so a null Dumpfile goes straight into WriteValue
			// as it stands.
			writer.WriteValue( this.Dumpfile );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "MASTER_USED" );
			writer.WriteValue( this.MasterUsed );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "ERR_AUTO_QUIT_PF" );
			writer.WriteValue( this.ErrAutoQuitPf );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "ERR_CLEAR_MPM_OUT" );
			writer.WriteValue( this.ErrClearMpmOut );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "WATCHDOG" );
			writer.WriteValue( this.Watchdog );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "ERR_RETRY_TIME" );
			writer.WriteValue( this.ErrRetryTime );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "RESET" );
			writer.WriteValue( this.Reset );
			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
