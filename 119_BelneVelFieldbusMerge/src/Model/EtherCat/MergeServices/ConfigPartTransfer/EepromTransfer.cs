/*
 * A transform step that assigns the Eeprom captured at construction to the target config's
 * EtherCatUserDefinedBus, then returns the config for chaining.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class EepromTransfer: ITransform<IEtherCatConfig>
    {
        private readonly Eeprom eeprom;
        internal EepromTransfer(Eeprom eepromSource)
        {
            eeprom = eepromSource;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            input.EtherCatUserDefinedBus.Eeprom = eeprom;
            return input;
        }
    }
}
