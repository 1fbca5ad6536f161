using System;
using System.IO;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    /// <summary>
    /// This class represents a Motor file.
    /// </summary>
    public class MotorFile : XmlMadaFile, IMotorFileContent, IMotorFileName
    {
        #region Fields

        private const string DefaultMotorFileName = "Default.xml";

        private MotorBrakeDataElement brakedata;

        private int current;

        private XElement element;

        private MotorEncoderDataElement encoderdata;

        private MotorIntermediateCircuitVoltageElement intermediatecircuitvoltage;

        private MotorKTCharacteristicElement ktcharacteristic;

        private string motorId;

        private int motorVersion;

        private MotorMotorDataElement motordata;

        private string specialCaseKey;

        private MotorSpeedCurrentDataAccelerateElement speedcurrentdataaccelerate;

        private MotorSpeedCurrentDataDecelerateElement speedcurrentdatadecelerate;

        private MotorSpeedTorqueDataElement speedtorquedata;

        private int voltage;

        #endregion //Fields


        #region Intialization / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorFile"/> class.
        /// </summary>
        /// <param name="path">
        /// The path and name of the FSC file. 
        /// Pass null, if you don't have a valid one.
        ///  </param>
        /// <param name="loader">The file loader.</param>
        /// <param name="voltage">The voltage of the servo file.</param>
        /// <exception cref="ArgumentException"></exception>
        internal MotorFile(string path, IMadaFileLoader loader, int voltage)
            : base(path, loader)
        {
            // The document is loaded and Root is read before the name check, so an invalid path
            // fails while loading, not with the ArgumentException.
            element = Document.Root;

            if (!DefaultMotorFileName.Equals(FileName, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("Use Constructor just for DefaultMotor", "path");
            }

            // These are the fixed values for Default.xml; only the voltage varies, as given by the
            // loader.
            motorVersion = 1;
            current = 20;

            this.voltage = voltage;

            // motorId stays null here, so MotorId falls back to MotorData.ID.
            specialCaseKey = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorFile"/> class.
        /// </summary>
        /// <param name="path">The path and name of the file.</param>
        /// <param name="loader">The loader file, which contains child file.</param>
        public MotorFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorFile" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="loader">The loader.</param>
        public MotorFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, stream, loader)
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorFile"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="loader">The loader.</param>
        internal MotorFile(XDocument document, IMadaFileLoader loader)
            : this(document, document.Root, loader)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MotorFile"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="xelement">The root element of the motor.</param>
        /// <param name="loader">The loader.</param>
        internal MotorFile(XDocument document, XElement xelement, IMadaFileLoader loader)
        {
            // Nothing else is set, so motorVersion, current and voltage stay 0 and specialCaseKey
            // stays null.
            Document = document;
            element = xelement;
            Loader = loader;
        }
        #endregion //Intialization / Dispose

        #region Properties / Methods

        /// <summary>
        /// Gets the BrakeData element, where e.g. the holds brake request and on levels are defined.
        /// </summary>
        public IMotorBrakeDataElement BrakeData
        {
            get
            {
                if (brakedata == null)
                {
                    XElement brakedataNode = element.Element("BrakeData");
                    brakedata = new MotorBrakeDataElement(brakedataNode);
                }

                return brakedata;
            }
        }

        /// <summary>
        /// Gets the encoder data element, where e.g. 
        /// z-offset/signifactner bit, gearing, is inverted, gearing and encoder type are defined.
        /// </summary>
        public MotorEncoderDataElement EncoderData
        {
            get
            {
                if (encoderdata == null)
                {
                    XElement encoderdataNode = element.Element("EncoderData");
                    encoderdata = new MotorEncoderDataElement(encoderdataNode);
                }

                return encoderdata;
            }
        }

        /// <summary>
        /// Gets the intermediate circuit voltage.
        /// </summary>
        public MotorIntermediateCircuitVoltageElement IntermediateCircuitVoltage
        {
            get
            {
                if (intermediatecircuitvoltage == null)
                {
                    XElement intermediatecircuitvoltageNode = element.Element("IntermediateCircuitVoltage");

                    // A missing node returns null and is not cached, so the element is looked up
                    // again on every call.
                    if (intermediatecircuitvoltageNode == null)
                    {
                        return null;
                    }

                    intermediatecircuitvoltage = new MotorIntermediateCircuitVoltageElement(intermediatecircuitvoltageNode);
                }

                return intermediatecircuitvoltage;
            }
        }

        /// <summary>
        /// Gets the KT characteristic.
        /// </summary>
        public MotorKTCharacteristicElement KTCharacteristic
        {
            get
            {
                if (ktcharacteristic == null)
                {
                    XElement ktcharacteristicNode = element.Element("KT-Characteristic");

                    if (ktcharacteristicNode == null)
                    {
                        return null;
                    }

                    ktcharacteristic = new MotorKTCharacteristicElement(ktcharacteristicNode);
                }

                return ktcharacteristic;
            }
        }

        /// <summary>
        /// Gets the motor data.
        /// </summary>
        public MotorMotorDataElement MotorData
        {
            get
            {
                if (motordata == null)
                {
                    XElement motordataNode = element.Element("MotorData");
                    // KrcVersion is passed on, so a MotorFile made without a loader or version
                    // depends on how the base resolves it.
                    motordata = new MotorMotorDataElement(motordataNode, KrcVersion);
                }

                return motordata;
            }
        }

        /// <summary>
        /// Gets the speed current data accelerate.
        /// </summary>
        public MotorSpeedCurrentDataAccelerateElement SpeedCurrentDataAccelerate
        {
            get
            {
                if (speedcurrentdataaccelerate == null)
                {
                    XElement speedcurrentdataaccelerateNode = element.Element("SpeedCurrentDataAccelerate");

                    if (speedcurrentdataaccelerateNode == null)
                    {
                        return null;
                    }

                    speedcurrentdataaccelerate = new MotorSpeedCurrentDataAccelerateElement(speedcurrentdataaccelerateNode);
                }

                return speedcurrentdataaccelerate;
            }
        }

        /// <summary>
        /// Gets the speed current data decelerate.
        /// </summary>
        public MotorSpeedCurrentDataDecelerateElement SpeedCurrentDataDecelerate
        {
            get
            {
                if (speedcurrentdatadecelerate == null)
                {
                    XElement speedcurrentdatadecelerateNode = element.Element("SpeedCurrentDataDecelerate");

                    if (speedcurrentdatadecelerateNode == null)
                    {
                        return null;
                    }

                    speedcurrentdatadecelerate = new MotorSpeedCurrentDataDecelerateElement(speedcurrentdatadecelerateNode);
                }

                return speedcurrentdatadecelerate;
            }
        }

        /// <summary>
        /// Gets the speed torque data.
        /// </summary>
        public MotorSpeedTorqueDataElement SpeedTorqueData
        {
            get
            {
                if (speedtorquedata == null)
                {
                    XElement speedtorquedataNode = element.Element("SpeedTorqueData");
                    speedtorquedata = new MotorSpeedTorqueDataElement(speedtorquedataNode);
                }

                return speedtorquedata;
            }
        }

        /// <summary>
        /// Gets the MotorId of the servo file.
        /// The MotorId is identical the Motor attribute of the common Axis section in the MachineData.xml.
        /// </summary>
        public string MotorId
        {
            get
            {
                // An empty motorId falls back to reading MotorData, which parses MotorData lazily.
                if (!string.IsNullOrEmpty(motorId))
                {
                    return motorId;
                }

                return this.MotorData.ID;
            }
        }

        /// <summary>
        /// Gets the MotorVersion of the Motor file.
        /// </summary>
        public int MotorVersion
        {
            get
            {
                return motorVersion;
            }
        }

        /// <summary>
        /// Gets the current of thhe motor file.
        /// </summary>
        public int Current
        {
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Gets the voltage of the supply.
        /// The supply voltage defines the voltage which send to the motor, e.g. 600 for 600V.
        /// The value is an integer in V and represents ZK+400, e.g. 200V is represented by "600".
        /// </summary>
        public int Voltage
        {
            get
            {
                return voltage;
            }
        }

        /// <summary>
        /// Gets the special case key of the motor file.
        /// </summary>
        public string SpecialCaseKey
        {
            get
            {
                return specialCaseKey;
            }
        }

        /// <summary>
        /// Parses the motor file content.
        /// </summary>
        /// <param name="xmlData">the xmlData.</param>
        public static IMotorFileContent ParseContentFromXmlString(string xmlData)
        {
            return new MotorFile(XDocument.Parse(xmlData), null);
        }

        /// <summary>
        /// This method is not implemented because the motor file will not change.
        /// </summary>
        /// <returns><see cref="P:XmlMadaFile.Document"/></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public override XDocument CreateDocument()
        {
            throw new NotImplementedException();
        }

        private void Init()
        {
            element = Document.Root;

            // This one file name gets the fixed ID "G1" instead of the ID stored inside the file.
            motorId = "00-117-606_G1_48_V0.xml".Equals(FileName, StringComparison.InvariantCultureIgnoreCase)
                          ? "G1"
                          : this.MotorData.ID;

            // Default.xml has no version, current or voltage in its name, so fixed values are
            // used. voltage 400 is ZK 0 under the +400 rule.
            if (DefaultMotorFileName.Equals(FileName, StringComparison.InvariantCultureIgnoreCase))
            {
                motorVersion = 1;
                current = 20;
                voltage = 400;

                specialCaseKey = string.Empty;
            }
            else
            {
                // All other files take these values from their file name, so a name that does not
                // follow the parser's expected pattern affects all four values.
                motorVersion = MotorFileNameParser.GetVersion(FileName);
                current = MotorFileNameParser.GetCurrentFromMotorFile(FileName);
                voltage = MotorFileNameParser.GetVoltageFromMotorFile(FileName);
                specialCaseKey = MotorFileNameParser.GetSpecialCaseKeyFromMotorFile(FileName);
            }
        }
        #endregion //Properties/Methods
    }
}
