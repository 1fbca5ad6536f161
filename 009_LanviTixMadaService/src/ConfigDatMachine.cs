/*
 * Pairs a config-dat number with a required component description, for example rendering as "3: "
 * followed by the description's own text.
 */
using System;
using LanviTix.ProgrammingCore.Conversion.ComponentData;

namespace LanviTix.MadaService
{
    internal class ConfigDatMachine
    {
        public ConfigDatMachine(int configDatNumber, IComponentDescription componentDescription)
        {
            this.ConfigDatNumber = configDatNumber;
            // A null description is rejected here, so ToString and any other reader can rely on it
            // being present.
            this.ComponentDescription = componentDescription ?? throw new ArgumentNullException(nameof(componentDescription));
        }

        public int ConfigDatNumber { get; }

        public IComponentDescription ComponentDescription { get; }

        public override string ToString()
        {
            return $"{this.ConfigDatNumber}: {this.ComponentDescription}";
        }
    }
}
