/*
 * Reads an axis configuration document through the XmlMadaFile base and exposes its sections as
 * wrapper objects built on demand from Document. Single sections are found with Descendants, so
 * the first matching element anywhere in the tree is used, while linked sensors and tool motors
 * are taken only from direct children of the root. Each getter caches its wrapper in a private
 * field, so repeated reads return the same object and edits made through it go straight into the
 * loaded document. Internal setters replace the cached value, letting callers supply or clear a
 * section.
 */
namespace Landalia.MachineConfig.Files.AxisFile
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Landalia.MachineConfig.Io;
    using Landalia.MachineConfig.Tools;

    internal class AxisFile : XmlMadaFile
    {
        /// <summary>
        /// All loading is left to the base class; the properties only look at Document when they
        /// are first read.
        /// </summary>
        public AxisFile(IFileInfo fileInfo)
            : base(fileInfo)
        {
        }

        #region properties

        //**************************************************************************
        // properties
        //**************************************************************************

        private AxisData axisData;
        public AxisData AxisData
        {
            get
            {
                // A null field means either not yet read or not found; when the element is absent
                // nothing is cached, so each later read searches the document again and still
                // returns null.
                if (axisData == null)
                {
                    // Descendants walks the whole tree in document order, so an AxisData nested at
                    // any depth counts, and only the first one found is wrapped.
                    var axisDataElement = Document.Descendants("AxisData").FirstOrDefault();
                    if (axisDataElement != null)
                    {
                        axisData = new AxisData(axisDataElement);
                    }
                }

                return axisData;
            }
        }

        private AxisFileBrakeTestElement brakeTest;
        public AxisFileBrakeTestElement BrakeTest
        {
            get
            {
                if (brakeTest == null)
                {
                    var brakeTestElement = Document.Descendants("BrakeTest").FirstOrDefault();
                    if (brakeTestElement != null)
                    {
                        brakeTest = new AxisFileBrakeTestElement(brakeTestElement);
                    }
                }

                return brakeTest;
            }
            internal set
            {
                // Assigning null clears the cache so the next read looks the element up again; the
                // assigned wrapper is not inserted into the document here.
                brakeTest = value;
            }
        }

        private Delay delay;
        public Delay Delay
        {
            get
            {
                if (delay == null)
                {
                    var delayElement = Document.Descendants("Delay").FirstOrDefault();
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

        private Inversion inversion;
        public Inversion Inversion
        {
            get
            {
                if (inversion == null)
                {
                    var inversionElement = Document.Descendants("Inversion").FirstOrDefault();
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

        private IList<LinkedSensor> linkedSensors;
        public IList<LinkedSensor> LinkedSensors
        {
            get
            {
                // The ?? assignment builds the list once as a snapshot; with no LinkedSensor
                // children it caches an empty list that stays empty even if such elements are
                // added to the document later.
                return linkedSensors ?? (linkedSensors = Document.Root.Elements("LinkedSensor").Select(x => new LinkedSensor(x)).ToList());
            }
            internal set
            {
                linkedSensors = value;
            }
        }

        private Machine machine;
        public Machine Machine
        {
            get
            {
                if (machine == null)
                {
                    var machineElement = Document.Descendants("Machine").FirstOrDefault();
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

        private Mastering mastering;
        /// <summary>
        /// There is no setter here, so this cached wrapper can't be replaced or cleared from
        /// outside.
        /// </summary>
        public Mastering Mastering
        {
            get
            {
                if (mastering == null)
                {
                    var mastElem = Document.Descendants("Mastering").FirstOrDefault();
                    if (mastElem != null)
                    {
                        mastering = new Mastering(mastElem);
                    }
                }

                return mastering;
            }
        }
        /// <summary>
        /// Built fresh on every read and neither cached nor taken from the document, so each access
        /// returns a separate object made from the same two fixed arguments.
        /// </summary>
        public Mastering MasteringDefault => new Mastering("EMD-Data", "EMD");

        private IList<ToolMotor> toolMotors;
        public IList<ToolMotor> ToolMotors
        {
            get
            {
                // Only direct ToolMotor children of the root are wrapped, and deeper ones are
                // ignored; the list is a snapshot taken on first read.
                return toolMotors ?? (toolMotors = Document.Root.Elements("ToolMotor").Select(x => new ToolMotor(x)).ToList());
            }
            internal set
            {
                toolMotors = value;
            }
        }

        #endregion Properties
    }
}
