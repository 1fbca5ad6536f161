/*
 * Read-only view of an Info XML element exposing device name, ballast power and primary voltage.
 * Each value is read from its attribute on every access rather than cached.
 */
using System;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

// ReSharper disable once CheckNamespace
namespace BelneVel.MadaConfiguration.Parsing.NextGeneration
{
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

        /// <summary>
        /// Returns the wrapped element itself, not a copy, so changes to it reach the owning
        /// document.
        /// </summary>
        public XElement ToXElement()
        {
            return element;
        }
    }
}
