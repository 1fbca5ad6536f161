/*
 * Generates names for hop data, following the pattern HDAT plus an index. The name is stored under
 * the same parameter id that Hop uses for the hop data name. A candidate name is checked against
 * both its global and its local H-prefixed variable names.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.MovementBasics.NameGenerators;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.BasisTech.InlineForms.Movement.NameGenerators
{
    public class DisplayNameGeneratorHopData : DisplayNameGeneratorBase
    {
        public DisplayNameGeneratorHopData(MovementBase movementBase)
            : this(movementBase.OpenReason, movementBase.ModuleParameters, movementBase.GlobalCache, movementBase.NameGeneratorDisplay, movementBase.Module.IsVariableExisting)
        {
        }

        public DisplayNameGeneratorHopData(InlineFormOpenReasons openReason, ModuleParameters moduleParameters, GlobalCache globalCache, DisplayNameGenerator nameGenerator, Func<string, bool> isVariableExistingFunc)
            : base(openReason, moduleParameters, globalCache, nameGenerator, isVariableExistingFunc)
        {
        }


        public override string DefaultNamePattern
        {
            get { return "HDAT{index}"; }
        }

        public override string ParameterId
        {
            get { return "Landalia.Hop.HopDataName"; }
        }

        /// <summary>
        /// A candidate name is checked under both the gH and the H prefix, so the name is rejected
        /// if either variable already exists.
        /// </summary>
        protected override IEnumerable<string> GetNamesToCheckInDat(string name)
        {
            yield return "gH" + name;
            yield return "H" + name;
        }
    }
}
