using System;
using System.Xml.Serialization;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.Invokation;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Xml.DTMDeviceTypeIdentSchema;
using BelneVel.Dtms.Common.Xml.DTMIdentSchema;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Base for communication drivers. The bus parameters it reports are always empty, and the
    /// identification it reports uses fixed protocol-specific names rather than values from the
    /// description.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class CommunicationDtmBase : NamedDeviceDtm, ICommunicationDtmBase, IExportsConfiguration
    {
        #region NameDeviceDtm Members

        /// <summary>
        /// Gets or sets the user defined parameters of this, which have to be made available for resources layer.
        /// </summary>
        /// <value>The user defined parameters of this, which have to be made available for resources layer.</value>
        public override Common.Xml.DTMParameterSchema.UserDefinedBus UserDefinedBus
        {
            // Every read returns a new, empty UserDefinedBus, so changes made to a returned
            // instance are never kept.
            get
            {
                return new Common.Xml.DTMParameterSchema.UserDefinedBus();
            }
            // Assigned values are discarded on purpose, so reading the property afterwards still
            // returns an empty instance.
            set
            {
            }
        }

        #endregion

        #region IExportsConfiguration Members

        /// <summary>
        /// Determines the number of configuration files.
        /// </summary>
        /// <returns>The number of configuration files.</returns>
        protected abstract int DetermineNumberOfConfigurationFiles();

        /// <summary>
        /// Gets the content of the configuration file with the given index.
        /// </summary>
        /// <param name="index">The index of the file.</param>
        /// <returns>The content of the configuration files.</returns>
        protected abstract byte[] GetContentOfConfigurationFile(int index);

        /// <summary>
        /// Gets the name of the configuration file with the specified index.
        /// </summary>
        /// <param name="index">The index of the configuration file.</param>
        /// <returns>The name of the configuration file with the specified index.</returns>
        protected abstract string GetNameOfConfigurationFile(int index);

        /// <summary>
        /// Returns the number of configuration files.
        /// </summary>
        /// <returns>The number of configuration files.</returns>
        public int GetNumberOfConfigurationFiles()
        {
            // Passes the abstract count through this.Invoke, which the name GetConfigurationFile
            // below does not use; those overrides are called on the caller's thread.
            return this.Invoke<int>(DetermineNumberOfConfigurationFiles);
        }

        /// <summary>
        /// Gets informations about the configuration file with the given index.
        /// </summary>
        /// <param name="number">The index of the configuration.</param>
        /// <param name="name">The name of the configuration.</param>
        /// <param name="data">The file data.</param>
        /// <returns>success => true : false</returns>
        public bool GetConfigurationFile(int number, out string name, out byte[] data)
        {
            // An index that is out of range is handed to the overrides unchecked, so they must
            // report it themselves, either with a null or empty name or with null content.
            name = GetNameOfConfigurationFile(number);
            var nameOk = !String.IsNullOrEmpty(name);
            // Content is only requested when a name exists, so the override is never asked for
            // data of a file with no name.
            data = nameOk ? GetContentOfConfigurationFile(number) : null;
            var dataOk = data != null;
            if (!dataOk)
            {
                // Both outputs are null unless both parts succeeded, so callers never get a name
                // without data.
                name = null;
            }
            return nameOk && dataOk;
        }

        #endregion

        #region DtmBase

        // A communication DTM is the root of its bus and has no parent channel: it never builds or
        // answers connect and disconnect frames, so going on- or offline only involves its own
        // channels.
        public override bool Connected(IXmlSerializable fieldbusFrame) => true;

        public override bool Disconnected(IXmlSerializable fieldbusFrame) => true;

        public override IXmlSerializable CreateConnectRequest() => null;

        public override IXmlSerializable CreateDisconnectRequest() => null;

        public override IXmlSerializable ParseFieldbusFrame(string fieldbusFrame) => null;

        /// <summary>
        /// Gets the device identification information.
        /// </summary>
        /// <param name="description">The description of the device.</param>
        /// <param name="busProtocolId">The id of the used protocol.</param>
        /// <returns>The device identify information.</returns>
        protected sealed override IXmlSerializable GetDeviceIdentificationInformation(DeviceDescription description,
            Guid busProtocolId)
        {
            // Each identifier carries only a fixed label such as "Product Code", and the
            // description and busProtocolId parameters are not read.
            return new DTMDeviceTypeIdentRoot
                   {
                       DeviceIdentifications = new[]
                                               {
                                                   new DeviceIdentification
                                                   {
                                                       IdBusProtocol = new IdBusProtocol {ident_protocolSpecificName = "Bus Protocol"},
                                                       IdBusProtocolVersion =
                                                           new IdBusProtocolVersion {ident_protocolSpecificName = "Protocol Version"},
                                                       IdHardwareRevision =
                                                           new IdHardwareRevision {ident_protocolSpecificName = "Hardware Revision"},
                                                       IdManufacturer = new IdManufacturer {ident_protocolSpecificName = "Manufacturer"},
                                                       IdSoftwareRevision =
                                                           new IdSoftwareRevision {ident_protocolSpecificName = "Software Revision"},
                                                       IdTypeID = new IdTypeID {ident_protocolSpecificName = "Product Code"},

                                                       ident_idDTMSupportLevel = idDTMSupportLevel.specificSupport
                                                   }
                                               }
                   };
        }

        #endregion
    }
}
