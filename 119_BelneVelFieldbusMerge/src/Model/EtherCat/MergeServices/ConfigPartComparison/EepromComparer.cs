/*
 * Checks whether the EEPROM settings on the source and target user-defined buses are equal and, if
 * not, registers an EepromTransfer of the source EEPROM. The equality lambda reads the target
 * EEPROM each time it runs, and Execute and GetDetailChanges both use it. The details hold at most
 * one entry that carries only the description, not the fields that differ.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using System;
using System.Collections.Generic;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
    internal class EepromComparer : IDetailedComparison<bool>
    {
        private readonly Func<bool> compareEeprom;
        private readonly Eeprom sourceEeprom;
        private readonly IPipeline<IEtherCatConfig> transferPipe;

        /// <summary>
        /// Yields a single description-only entry when the EEPROM differs, and nothing otherwise.
        /// </summary>
        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            if (!compareEeprom())
            {
                yield return new DifferenceInformation(Description);
            }
        }

        public EepromComparer(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> transferPipeline)
        {
            sourceEeprom = source.EtherCatUserDefinedBus.Eeprom;
            transferPipe = transferPipeline;
            // Uses the == operator of Eeprom, applied to the target value as it stands when the
            // lambda runs.
            compareEeprom = () => sourceEeprom == target.EtherCatUserDefinedBus.Eeprom;
        }

        /// <summary>
        /// Passes the input through when the settings are equal. On a difference it queues the
        /// source EEPROM for transfer and returns false.
        /// </summary>
        public bool Execute(bool input)
        {
            if (compareEeprom())
            {
                return input;
            }

            transferPipe.Register(new EepromTransfer(sourceEeprom));
            return false;
        }

        public string Description => Resources.EepromComparerDescription;
    }
}
