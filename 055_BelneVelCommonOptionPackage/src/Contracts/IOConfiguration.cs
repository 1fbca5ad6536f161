/*
 * Holds an I/O count attribute that defaults to the integer value of the IO4096 enum member.
 */
namespace BelneVel.Common.OptionPackage.Contracts
{
    using System;
    using System.Xml.Serialization;
    using Atoms.Device;

    public class IOConfiguration
    {
        public IOConfiguration()
        {
            this.Count = Convert.ToInt32(DigitalInputOutputNumbersEnum.IO4096);
        }

        [XmlAttribute]
        public int Count { get; set; }
    }
}
