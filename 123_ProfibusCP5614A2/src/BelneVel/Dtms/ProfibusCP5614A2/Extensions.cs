/*
 * Rebuilds a DTM's fixed I/O channel set. All existing I/O channels are deleted first. Then 244
 * byte-wide input channels and 244 byte-wide output channels are created, with change
 * notifications suspended while this runs.
 */
using BelneVel.Dtms.ProfibusCP5614A2.Xml;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common.Xml;

namespace BelneVel.Dtms.ProfibusCP5614A2
{
    internal static class Extensions
    {
        #region Methods

        internal static void CreateIoChannels(this IDtmBase dtm)
        {
            dtm.Channels.DeleteAllIoChannels();


            dtm.SuspendNotifications();

            dtm.CreateIoChannels(FDTDataTypesSchema.signalType.signalTypeInput);
            dtm.CreateIoChannels(FDTDataTypesSchema.signalType.signalTypeOutput);

            dtm.ResumeNotifications();
        }


        private static void CreateIoChannels(this IDtmBase dtm, FDTDataTypesSchema.signalType signalType)
        {
            const int byteMaxCount = 244;
            // byteIndex runs from 1 to 244. The id pads it to three digits, so 5 gives "005
            // Input". The bit offset is (byteIndex - 1) * 8, so byte 5 starts at bit 32. Inputs
            // and outputs are numbered separately, and both start at bit 0.
            for (int byteIndex = 1; byteIndex < byteMaxCount + 1; byteIndex++)
            {
                string channelId = string.Format("{0:000} {1}", byteIndex, signalType == FDTDataTypesSchema.signalType.signalTypeInput ? "Input" : "Output");
                ProfibusIOChannel channel = (ProfibusIOChannel)dtm.Channels.CreateChannel(typeof(ProfibusIOChannel), channelId);
                channel.Initialize(channelId, signalType, (uint)((byteIndex - 1) * 8));
            }
        }


        #endregion

    }
}
