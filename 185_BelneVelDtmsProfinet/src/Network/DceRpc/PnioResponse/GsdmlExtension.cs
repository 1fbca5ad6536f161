namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    using System.Linq;

    using Xml.Gsdml;
    using Xml.Gsdml.Interfaces;

    public static class GsdmlExtension
    {
        /// <summary>
        ///     Retrieves a more detailed message from the GSD file using the "ErrorType" value.
        /// </summary>
        /// <returns>True if the message was read from the GSD file</returns>
        public static bool GetDeviceSpecificMessage(ushort errorType, IGsdmlProxy gsdmlProxy, out string message)
        {
            // A null proxy, null ApplicationProcess or null ChannelDiagsItemBase all reach the
            // decimal fallback below. Cast throws if any item is not a ChannelDiagItem.
            var channelDiagItems = gsdmlProxy?.ApplicationProcess?.ChannelDiagsItemBase?.Cast<ChannelDiagItem>().ToList();

            if (channelDiagItems != null)
            {
                // If several items share the error type, the first one wins.
                var name = channelDiagItems.FirstOrDefault(x => x.ErrorType == errorType)?.Name;

                if (name == null)
                {
                    message = errorType.ToString();
                    return false;
                }

                message = gsdmlProxy.TranslateGsdmlText(name.TextId);
                return true;
            }

            message = errorType.ToString();
            return false;
        }

        /// <summary>
        ///     Retrieves a more detailed message from the GSD file using the "UserStructureIdentifier" value.
        /// </summary>
        /// <returns>True if the message was read from the GSD file</returns>
        public static bool GetManufactureSpecificMessage(ushort usi, IGsdmlProxy gsdmlProxy, out string message)
        {
            // There are no null guards here, so gsdmlProxy, its ApplicationProcess and
            // UnitDiagTypeItems must all be non-null.
            var unitDiagTypeItem = gsdmlProxy.ApplicationProcess.UnitDiagTypeItems.FirstOrDefault(x => x.UserStructureIdentifier == usi);

            if (unitDiagTypeItem != null)
            {
                // Only the first Ref is used. With no Refs, textId is null, it is still passed to
                // TranslateGsdmlText, and the method still returns true.
                string textId = unitDiagTypeItem.Refs.FirstOrDefault()?.TextId;
                message = gsdmlProxy.TranslateGsdmlText(textId);
                return true;
            }

            message = usi.ToString();
            return false;
        }
    }
}
