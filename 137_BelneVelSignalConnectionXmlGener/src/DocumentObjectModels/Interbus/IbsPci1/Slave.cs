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
	#region Type: Slave

	/// <summary>
	/// Dok für <see cref="Slave" />.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
	internal class Slave : IXmlSerializable
	{
		/// <summary>
		/// Gibt das <see cref="ContinueByErr" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean ContinueByErr{ get; set; }

		/// <summary>
		/// Gibt das <see cref="SlaveCr" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 SlaveCr{ get; set; }

		/// <summary>
		/// Gibt das <see cref="SwapSlaveBytes" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean SwapSlaveBytes{ get; set; }

		/// <summary>
		/// Gibt die <see cref="SlaveId" /> zurück oder legt diese fest.
		/// </summary>
		internal String SlaveId{ get; set; }

		/// <summary>
		/// Gibt das <see cref="SlaveUsed" /> zurück oder legt dieses fest.
		/// </summary>
		internal Boolean SlaveUsed{ get; set; }

		/// <summary>
		/// Gibt das <see cref="Master2SlaveOkBit" /> zurück oder legt dieses fest.
		/// </summary>
		internal Int32 Master2SlaveOkBit{ get; set; }

		#region Konstruktoren

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="Slave" />-Klasse.
		/// </summary>
		/// <param name="context" />
		/// <param name="dtmProxy" />
		internal Slave( IXmlGenerationContext context, IDtmProxy dtmProxy ) {
			// The slave settings are read once from dtmProxy, and the context is not used.
			this.ContinueByErr = dtmProxy.GetSlaveContinueByErr();
			this.SlaveCr = dtmProxy.GetSlaveSlaveCr();
			this.SwapSlaveBytes = dtmProxy.GetSlaveSwapSlaveBytes();
			this.SlaveId = dtmProxy.GetSlaveSlaveId();
			this.SlaveUsed = dtmProxy.GetSlaveSlaveUsed();
			this.Master2SlaveOkBit = dtmProxy.GetSlaveMaster2SlaveOkBit();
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
			writer.WriteStartElement( "SLAVE" );
			writer.WriteStartAttribute( "CONTINUE_BY_ERR" );
			writer.WriteValue( this.ContinueByErr );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "SLAVE_CR" );
			writer.WriteValue( this.SlaveCr );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "SWAP_SLAVE_BYTES" );
			writer.WriteValue( this.SwapSlaveBytes );
			writer.WriteEndAttribute();
			// SlaveId is a string, so a null value goes straight into WriteValue as it stands.
			writer.WriteStartAttribute( "SLAVE_ID" );
			writer.WriteValue( this.SlaveId );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "SLAVE_USED" );
			writer.WriteValue( this.SlaveUsed );
			writer.WriteEndAttribute();
			writer.WriteStartAttribute( "MASTER2SLAVE_OK_BIT" );
			writer.WriteValue( this.Master2SlaveOkBit );
			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}

		#endregion

		#endregion
	}

	#endregion
}
