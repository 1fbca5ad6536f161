/*
 * Reads a simulation axes file whose root holds an Axes section, an optional Sensors section and a
 * FastMeasuring section. Construction wraps the sections and, through LoadChildren, asks the
 * loader for the axis and sensor files that each entry names, then attaches them to the entries.
 * CreateDocument replaces the root's child elements with a fixed version element followed by the
 * rebuilt sections.
 */
using System.IO;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing.SimuAxis;

namespace BelneVel.MadaConfiguration.Parsing
{
	public class SimuAxesFile : XmlMadaFile
	{
	    private readonly VersionElement version;
        private readonly XElement element;

		private SimuAxesAxesElement axes;
		private SimuAxesFastMeasuringElement fastmeasuring;
		private SimuAxesSensorsElement sensors;

        public SimuAxesFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            version = new VersionElement(string.Empty, "LANDALIA V8.3", "2");
            element = Document.Root;
            // The root must have an Axes child; without one, the Axes getter passes null to
            // SimuAxesAxesElement, which throws ArgumentNullException.
            LoadChildren();
        }

        public SimuAxesFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, stream, loader)
        {
            version = new VersionElement(string.Empty, "LANDALIA V8.3", "2");
            element = Document.Root;
            LoadChildren();
        }

		public SimuAxesAxesElement Axes
		{
			get
			{
				if (axes == null)
				{
					var element = this.element.Element("Axes");
					axes = new SimuAxesAxesElement(element);
				}

				return axes;
			}
		}

		public SimuAxesFastMeasuringElement FastMeasuring
		{
			get
			{
				if (fastmeasuring == null)
				{
					var element = this.element.Element("FastMeasuring");
					fastmeasuring = new SimuAxesFastMeasuringElement(element);
				}
				return fastmeasuring;
			}
		}

		public SimuAxesSensorsElement Sensors
		{
			get
			{
				if (sensors == null)
				{
					var element = this.element.Element("Sensors");
                    // A missing Sensors section is allowed and yields null; nothing is cached
                    // then, so each read queries the root again.
                    if (element == null) return null;

                    sensors = new SimuAxesSensorsElement(element);
				}

				return sensors;
			}
		}

        public override XDocument CreateDocument()
        {
            if (Document.Root != null)
            {
                // The FastMeasuring wrapper is taken before the children are removed, because
                // afterwards the root has no FastMeasuring child and the getter would throw.
                var fastMeasuringElement = FastMeasuring;
                Document.Root.Elements().Remove();

                // The written order is version, Axes, Sensors when present, then FastMeasuring;
                // the version is the fixed value set in the constructor, not the one read from the
                // file.
                Document.Root.Add(version.ToXElement());
                Document.Root.Add(Axes.ToXElement());
                if (Sensors != null)
                {
                    Document.Root.Add(Sensors.ToXElement());
                }
                Document.Root.Add(fastMeasuringElement.ToXElement());
            }

            return Document;
        }

        private void LoadChildren()
        {

            foreach (var axis in Axes.AxisList)
            {
                var configFile = axis.ConfigFile;

                var simuAxisFile = Loader.AddFile<SimuAxisFile>(configFile);

                axis.SimuAxisFile = simuAxisFile;
            }

            if (Sensors != null)
            {
                foreach (var sensor in Sensors.Sensor)
                {
                    var configFile = sensor.ConfigFile;

                    var simuSensorFile = Loader.AddFile<SimuSensor.SimuSensorFile>(configFile);

                    sensor.SimuSensorFile = simuSensorFile;
                }
            } 
        }

	}
}
