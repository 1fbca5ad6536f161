/*
 * Models an axis configuration document as a set of wrapper objects over its XML elements. The
 * public constructors let the base class load the document and then resolve each tool motor's
 * referenced servo, motor, optional additional-function and parameter files through the loader.
 * The internal constructors build a fresh document or parse a string, and can skip that step. Each
 * section property finds its element on first read and caches the wrapper, so edits made through
 * the wrappers change the document in place. CreateDocument then rebuilds the root's children from
 * the cached wrappers in a fixed order, adding the release-dependent sections according to
 * KrcVersion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class AxisFile : XmlMadaFile
    {
        /// <summary>
        /// Section caches stay null until a getter finds the element or an internal setter assigns
        /// a value. CreateDocument writes whatever they hold.
        /// </summary>
        private AxisData axisData;

        private Delay delay;

        private Inversion inversion;

        private IList<LinkedSensor> linkedSensors;

        private Machine machine;

        private Mastering mastering;

        private IList<ToolMotor> toolMotors;

        private AxisFileBrakeTestElement brakeTest;

        public AxisFile(string path, IMadaFileLoader loader) : base(path, loader)
        {
            LoadChildren();
        }

        public AxisFile(string path, Stream stream, IMadaFileLoader loader) : base(path, stream, loader)
        {
            LoadChildren();
        }

        /// <summary>
        /// Builds a new Axis document with empty Machine, AxisData and Delay sections and an empty
        /// tool motor list. These are placed in the caches only, and they enter the XML when
        /// CreateDocument adds them.
        /// </summary>
        internal AxisFile(VersionElement version, string filePath)
        {
            XElement root = CreateRootElement("Axis", filePath, "NGAxis.xsd");
            Document = new XDocument(root);

            Version = version;
            Machine = new Machine();
            AxisData = new AxisData();
            ToolMotors = new List<ToolMotor>();
            Delay = new Delay();
        }

        internal AxisFile(string xmlContent, bool loadChildren) : this(XElement.Parse(xmlContent), loadChildren)
        {
        }

        /// <summary>
        /// With loadChildren false, LoadChildren is never called, so the tool motors' referenced
        /// file objects are left unset.
        /// </summary>
        private AxisFile(XElement xElement, bool loadChildren)
        {
            Document = new XDocument(xElement);

            if (loadChildren)
            {
                LoadChildren();
            }
        }

        public AxisData AxisData
        {
            get
            {
                // The search covers all descendants and takes the first match. When no match
                // exists nothing is cached, so each later read searches again and returns null
                // until a value is assigned.
                if (axisData == null)
                {
                    XElement axisDataElement = Document.Descendants("AxisData").FirstOrDefault();
                    if (axisDataElement != null)
                    {
                        axisData = new AxisData(axisDataElement);
                    }
                }

                return axisData;
            }
            internal set
            {
                axisData = value;
            }
        }

        public Delay Delay
        {
            get
            {
                if (delay == null)
                {
                    XElement delayElement = Document.Descendants("Delay").FirstOrDefault();
                    if (delayElement != null)
                    {
                        delay = new Delay(delayElement);
                    }
                }

                return delay;
            }
            internal set
            {
                delay = value;
            }
        }

        public Inversion Inversion
        {
            get
            {
                if (inversion == null)
                {
                    XElement inversionElement = Document.Descendants("Inversion").FirstOrDefault();
                    if (inversionElement != null)
                    {
                        inversion = new Inversion(inversionElement);
                    }
                }

                return inversion;
            }
            internal set
            {
                inversion = value;
            }
        }

        public IList<LinkedSensor> LinkedSensors
        {
            get
            {
                // Only direct children of the root are taken here, unlike the single sections,
                // which search all descendants. An empty list is cached when there are none, so
                // items added to it are still written by CreateDocument.
                return linkedSensors ?? (linkedSensors = Document.Root.Elements("LinkedSensor")
                                           .Select(x => new LinkedSensor(x))
                                           .ToList());
            }
            internal set
            {
                linkedSensors = value;
            }
        }

        public Machine Machine
        {
            get
            {
                if (machine == null)
                {
                    XElement machineElement = Document.Descendants("Machine").FirstOrDefault();

                    if (machineElement != null)
                    {
                        machine = new Machine(machineElement);
                    }
                }

                return machine;
            }
            internal set
            {
                machine = value;
            }
        }

        /// <summary>
        /// Mastering exist from 8.3 or higher krc versions.
        /// </summary>
        public Mastering Mastering
        {
            get
            {
                // The version is checked before the cache, so even an assigned Mastering cannot be
                // read on an older release. For example, KrcVersion 8.2.1 throws here.
                if (KrcVersion < new Version(8, 3, 0))
                {
                    throw new XmlException("A Mastering element only exists in a version 8.3 or higher.");
                }

                if (mastering == null)
                {
                    XElement masteringElement = Document.Descendants("Mastering").FirstOrDefault();

                    if (masteringElement != null)
                    {
                        mastering = new Mastering(masteringElement);
                    }
                }

                return mastering;
            }
            internal set
            {
                mastering = value;
            }
        }

        /// <summary>
        /// Return a Mastering with default values of ChannelName and a Type
        /// </summary>
        public Mastering MasteringDefault
        {
            // Each read returns a new detached element, so changes to it reach the document only
            // if it is assigned through the setter.
            get { return new Mastering("EMD-Data", "EMD"); }
        }

        public IList<ToolMotor> ToolMotors
        {
            get
            {
                if (toolMotors == null)
                {                    
                    // LoadChildren reads this in the public constructors, so there the list is
                    // built before any caller sees it.
                    toolMotors = Document.Root.Elements("ToolMotor")
                        .Select(x => new ToolMotor(x))
                        .ToList();
                }

                return toolMotors;
            }
            internal set
            {
                toolMotors = value;
            }
        }

        public AxisFileBrakeTestElement BrakeTest
        {
            get
            {
                if (brakeTest == null)
                {
                    XElement brakeTestElement = Document.Descendants("BrakeTest").FirstOrDefault();
                    if (brakeTestElement != null)
                    {
                        brakeTest = new AxisFileBrakeTestElement(brakeTestElement);
                    }
                }

                return brakeTest;
            }
            internal set
            {
                brakeTest = value;
            }
        }

        public override XDocument CreateDocument()
        {
            // Rewrites the root in a fixed order: version, machine, axis data, tool motors, linked
            // sensors, inversion, delay, then the sections that depend on the release.
            // The sections are wrapped while the root still holds them, since the getters search the document.
            object[] sections = { Version, Machine, AxisData, ToolMotors, LinkedSensors, Inversion, Delay, BrakeTest,
                                  KrcVersion >= new Version(8, 3, 0) ? Mastering : null };
            // After removal, the cached wrappers are the only holders of these elements, and
            // adding them back reattaches the same objects. Any root child that no property wraps
            // is not written again.
            Document.Root.Elements().Remove();
            Document.Root.Add(Version.ToXElement(),
                              Machine.ToXElement(),
                              AxisData.ToXElement());

            // Each tool motor rebuilds its own children in ToXElement before it is added, and the
            // motors are added in list order.
            foreach (var toolMotor in ToolMotors)
            {
                Document.Root?.Add(toolMotor.ToXElement());
            }

            foreach (var linkedSensor in LinkedSensors)
            {
                Document.Root?.Add(linkedSensor.ToXelement());
            }

            Document.Root.Add(Inversion.ToXElement());
            Document.Root.Add(Delay.ToXElement());

            // For example, KrcVersion 8.3.2 adds Mastering but not BrakeTest, while 8.4.0 adds
            // both. This works because new Version(8, 4) has no build part and so compares below
            // 8.4.0.
            if (KrcVersion >= new Version(8, 3, 0))
            {
                Document.Root.Add(Mastering.ToXElement());
            }

            if (KrcVersion >= new Version(8, 4))
            {
                Document.Root.Add(BrakeTest.ToXElement());
            }

            return Document;
        }

        /// <summary>
        /// Serializing goes through CreateDocument, so this call also rewrites the root of
        /// Document.
        /// </summary>
        public string GetString()
        {
            return CreateDocument().ToString();
        }

        /// <summary>
        /// For each tool motor, the loader is asked for the file named by each reference attribute,
        /// and the result is stored on the motor. The additional-function file is requested only
        /// when that attribute is present.
        /// </summary>
        internal void LoadChildren()
        {
            foreach (var toolMotor in ToolMotors)
            {
                toolMotor.TheServoFile = Loader.AddFile<ServoFile>(toolMotor.ServoFile);
                toolMotor.TheMotorFile = Loader.AddFile<MotorFile>(toolMotor.MotorFile);
                if (toolMotor.AdditionalFunctionFile != null)
                {
                    toolMotor.TheAdditionalFunctionFile = Loader.AddFile<NGCtrlAdditionalFunctionsFile>(toolMotor.AdditionalFunctionFile);
                }
                toolMotor.TheParameterFile = Loader.AddFile<NGCtrlFile>(toolMotor.ParameterFile);
            }

        }
    }
}
