/*
 * Describes a servo XML file whose identifying values (motor, converter type, voltage, current,
 * special-case key and version) come from its file name, not from its content. Its Parameter
 * children are wrapped lazily into an editable list. A file named Default.xml gets fixed defaults
 * instead of being parsed. AddParameter and the Parameter list feed CreateDocument, and
 * GetServoFileName builds a name from the identifying fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
	/// <summary>
	/// Parser for servo files.
	/// </summary>
	public class ServoFile : XmlMadaFile
	{
		// used default file
		private const string DefaultServoFileName = "Default.xml";

		/// <summary>
		/// These fields are set only in constructors and never changed afterwards.
		/// </summary>
		private string converterType;
		private int current;
		private XElement element;
		private string motorId;
		private IList<ServoParameterElement> parameter;
		private int servoVersion;
		private string specialCaseKey;
		private int voltage;

        public ServoFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            Init();
        }

	    internal ServoFile(string path, IMadaFileLoader loader, int voltage)
            : base(path, loader)
        {
            // The comparison ignores case, so default.xml also qualifies; any other name throws
            // ArgumentException.
            if (!DefaultServoFileName.Equals(FileName, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException(path, "Use Constructor just for DefaultServo");
            }

            element = Document.Root;
            servoVersion = 1;
            current = 20;
            converterType = "Default";
            motorId = "DefaultMotor";

            // Unlike the fixed 400 in Init, the voltage here comes from the caller.
            this.voltage = voltage;
            specialCaseKey = string.Empty;
	    }

        public ServoFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, stream, loader)
        {
            Init();
        }

        internal ServoFile(string xmlContent)
	    {
	        // With null content no document or element is created, and only converterType is set,
	        // so the numbers stay 0 and the other strings stay null.
	        if (xmlContent != null)
	        {
	            Document = new XDocument(XElement.Parse(xmlContent));
	            element = Document.Root;
	        }
	        converterType = "Default";
	    }

		public string ConverterType
		{
			get { return converterType; }
		}

		public int Current
		{
			get { return current; }
		}

	    public string MotorId
	    {
	        get { return motorId; }
	    }

		public IList<ServoParameterElement> Parameter
		{
			get
            {
                // The list is built once from the element's Parameter children and then cached, so
                // later XML edits are not reflected in it.
                return parameter ?? (parameter = element.Elements("Parameter").Select(x => new ServoParameterElement(x)).ToList());
            }
		}

		public int ServoVersion
		{
			get { return servoVersion; }
		}

	    public string SpecialCaseKey
	    {
	        get { return specialCaseKey; }
	    }

		public int Voltage
		{
			get { return voltage; }
		}

        /// <summary>
        /// Adds the new parameter only to the cached list and never to the XML element. If this
        /// runs before Parameter is first read, the file's own parameters are loaded first.
        /// </summary>
        public void AddParameter(string index, bool relative, int subIndex, string type, string value)
        {

            var servoParameter = new ServoParameterElement(new XElement("Parameter"))
            {
                Index = index,
                Relative = relative,
                SubIndex = subIndex,
                Type = type,
                Value = value
            };

            if (parameter == null)
            {
                // With no element, as after null content, an empty list is used instead of reading
                // element.
                parameter = element != null ? Parameter : new List<ServoParameterElement>();
            }

            parameter.Add(servoParameter);
        }

        /// <summary>
        /// Rebuilds the Parameter children from the Parameter list, so added parameters are written.
        /// </summary>
        public override XDocument CreateDocument()
        {
            var rootElement = this.Document.Root;
            if (rootElement != null)
            {
                // Parameter is read before the old elements are removed so that an uncached list
                // still picks up the file's parameters; they are appended after the root's other
                // children.
                var parameters = this.Parameter;
                rootElement.Elements("Parameter").Remove();
                foreach (var param in parameters)
                {
                    rootElement.Add(param.ToXElement());
                }
            }

            return this.Document;
        }

        internal string GetServoFileName()
        {
            // Example: motorId M1, converterType C, voltage 400, current 20, an empty special-case
            // key and version 1 give S_M1_C_400V_20__V1.xml, where the empty key leaves two
            // underscores together.
            return string.Format("S_{0}_{1}_{2}V_{3}_{4}_V{5}.xml", motorId, converterType, voltage, current, specialCaseKey, servoVersion);
        }

	    private void Init()
	    {
	        element = Document.Root;
	        // The default file has no name fields to parse, so fixed values are used and the
	        // parser is skipped.
	        if (DefaultServoFileName.Equals(FileName, StringComparison.InvariantCultureIgnoreCase))
	        {
	            servoVersion = 1;
	            current = 20;
	            converterType = "Default";
	            motorId = "DefaultMotor";
	            voltage = 400;
                specialCaseKey = string.Empty;
                return;
            }

	        // Every other file name is split into its fields by ServoFileNameParser, one call per
	        // field.
	        servoVersion = ServoFileNameParser.GetVersion(FileName);
	        converterType = ServoFileNameParser.GetConverterType(FileName);
            motorId = ServoFileNameParser.GetMotorId(FileName);
	        current = ServoFileNameParser.GetCurrent(FileName);
	        voltage = ServoFileNameParser.GetVoltage(FileName);
	        specialCaseKey = ServoFileNameParser.GetSpecialCaseKey(FileName);
	    }
	}
}
