/*
 * Read-only wrappers over supply XML. EnergyData turns its b children into EnergyDataParameter
 * objects, each exposing i as Index and value as Value. Info and Monitor read named attributes of
 * their elements. Every constructor throws ArgumentNullException for a null element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.SupplyFile
{
    internal class EnergyData
    {
        private readonly XElement element;
        private List<EnergyDataParameter> parameters;

        public EnergyData(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// Built on first access and cached, so b elements added to the XML later are not seen;
        /// callers can also change the returned list directly.
        /// </summary>
        public List<EnergyDataParameter> Parameters => parameters ?? (parameters = element.Elements("b").Select(b => new EnergyDataParameter(b)).ToList());

        public EnergyDataParameter GetParameter(int index)
        {
            // SingleOrDefault returns null when no parameter has the index and throws
            // InvalidOperationException when two share it, e.g. two b elements with i="3".
            return Parameters.SingleOrDefault(parameter => parameter.Index == index);
        }
    }

    internal class EnergyDataParameter
    {
        private readonly XElement element;

        public EnergyDataParameter(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        /// <summary>
        /// These attributes are read on every access rather than cached.
        /// </summary>
        public int Index => element.GetAttributeValue<int>("i");

        public double Value => element.GetAttributeValue<double>("value");
    }

    internal class Info
    {
        private readonly XElement element;

        public Info(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public int BallastPower => element.GetAttributeValue<int>("BallastPower");

        public string Device => element.GetAttributeValue("Device");

        public int PrimaryVoltage => element.GetAttributeValue<int>("PrimaryVoltage");
    }

    internal class Monitor
    {
        private readonly XElement element;

        public Monitor(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException(nameof(element));
        }

        public double MaxCurrent => element.GetAttributeValue<double>("MaxCurrent");

        public double Time => element.GetAttributeValue<double>("Time");
    }
}
