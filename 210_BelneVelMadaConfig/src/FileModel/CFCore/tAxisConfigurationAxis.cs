/*
 * One Axis entry, with a Control child element and a WaggonDriverInterfaces child element.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.CFCore
{
    public class tAxisConfigurationAxis
    {
        public tControl Control { get; set; }

        public tControlWDInterfaces WaggonDriverInterfaces { get; set; }
    }
}
