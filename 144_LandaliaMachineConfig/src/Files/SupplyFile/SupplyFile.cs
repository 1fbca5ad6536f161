/*
 * Reads a supply file's XML root and fills Type, BallastPower, PrimaryVoltage and ClockingVoltage.
 * These come from its Info element or, when that is absent, from the file name through
 * SupplyFileNameParser. Info and Modes wrap child elements lazily, and GetData serializes the root
 * back to bytes.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    internal class SupplyFile : XmlMadaFile, ISupplyFile
    {
        private readonly XElement element;

        private Info info;

        private SupplyModes modes;

        public SupplyFile(IFileInfo file) : base(file)
        {
            // This must run before Info is read below, because Info's getter reads this field.
            this.element = Document?.Root;

            if (Info != null)
            {
                Type = Info.Device;
                BallastPower = Info.BallastPower;
                PrimaryVoltage = Info.PrimaryVoltage;

                // With an Info element present, only ClockingVoltage still comes from the file
                // name, and only when the name contains one.
                if (SupplyFileNameParser.HasClockingVoltage(file.Name))
                {
                    ClockingVoltage = SupplyFileNameParser.GetClockingVoltage(file.Name);
                }
            }
            else
            {
                Type = SupplyFileNameParser.GetSupplyType(file.Name);
                BallastPower = SupplyFileNameParser.GetBallastResistorPackPower(file.Name);
                PrimaryVoltage = SupplyFileNameParser.GetSupplyVoltage(file.Name);
                ClockingVoltage = SupplyFileNameParser.GetClockingVoltage(file.Name);
            }
        }

        public int BallastPower { get; }

        public string ClockingVoltage { get; }

        public int PrimaryVoltage { get; }

        public string Type { get; }

        public byte[] GetData()
        {
            // Uses the XNodeExtensions defaults: indented, no XML declaration, UTF-8 without a
            // byte order mark.
            return element.ToByteArray();
        }

        public Info Info
        {
            get
            {
                // A missing Info element leaves the field null, so the lookup repeats on every
                // access; Modes below behaves the same way.
                if ((info == null) && (element != null))
                {
                    XElement e = element.Element("Info");
                    if (e != null)
                        info = new Info(e);
                }

                return info;
            }
        }

        public SupplyModes Modes
        {
            get
            {
                if ((modes == null) && (element != null))
                {
                    XElement e = element.Element("SupplyModes");
                    if (e != null)
                        modes = new SupplyModes(e);
                }

                return modes;
            }
        }
    }
}
