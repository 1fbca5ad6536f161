namespace BelneVel.Dtms.EtherCat
{
    using System;
    using System.Linq;
    using Common.Xml.FDTDataTypesSchema;
    using Common.Xml.FDTEtherCATCommunicationSchema;
    using Ctk;

    /// <summary>
    /// The SDO information requests of the EtherCAT channel: an object's and an entry's description
    /// read from the slave through the master.
    /// </summary>
    public partial class EtherCatCommunicationChannel
    {
        /// <summary>
        /// The description of an object: it must be in the slave's object dictionary; its highest
        /// sub-index is sub-index 0's value. A master error comes back as the response's error.
        /// </summary>
        private FDTEtherCATCommunicationRoot SdoObjectDescription(SdoObjectDescriptionRequest request)
        {
            CommunicationError error = null;
            var description = new SdoObjectDescription { fdt_descriptor = string.Format("0x{0:X4}", request.odIndex) };
            try
            {
                var physAddress = this.GetPhysicalAddress(request.communicationReference);
                var dictionary = this.TaskCaller(() => this.masterStackWrapper.GetObjectDictionary(physAddress), 1000);
                if (dictionary == null || !dictionary.Contains(request.odIndex))
                {
                    throw new MasterStackException();
                }

                var buffer = new byte[1];
                if (this.TaskCaller(() => this.masterStackWrapper.SdoUpload(physAddress, request.odIndex, 0, buffer), 1000) > 0)
                {
                    description.maxSubIndex = buffer[0];
                }
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                SdoObjectDescriptionResponse = new SdoObjectDescriptionResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationError = error,
                    odIndex = request.odIndex,
                    SdoObjectDescription = description,
                },
            };
        }

        /// <summary>
        /// The description of an entry: its current value read from the slave and its bit length.
        /// A master error comes back as the response's error.
        /// </summary>
        private FDTEtherCATCommunicationRoot SdoEntryDescription(SdoEntryDescriptionRequest request)
        {
            CommunicationError error = null;
            var description = new SdoEntryDescription();
            try
            {
                var physAddress = this.GetPhysicalAddress(request.communicationReference);
                var buffer = new byte[1024];
                var length = this.TaskCaller(() => this.masterStackWrapper.SdoUpload(physAddress, request.odIndex, request.odSubIndex, buffer), 1000);
                description.fdt_binData = buffer.Take(Math.Max(length, 0)).ToArray();
                description.fdt_bitLength = (uint)description.fdt_binData.Length * 8;
            }
            catch (Exception e)
            {
                error = this.CreateError(e);
            }

            return new FDTEtherCATCommunicationRoot
            {
                SdoEntryDescriptionResponse = new SdoEntryDescriptionResponse
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationError = error,
                    odIndex = request.odIndex,
                    odSubIndex = request.odSubIndex,
                    SdoEntryDescription = description,
                },
            };
        }
    }
}
