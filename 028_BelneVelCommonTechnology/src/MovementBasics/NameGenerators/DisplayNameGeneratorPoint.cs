/*
 * Names points P{index} and checks each candidate against variables with the prefixes gF, gX, F
 * and X. When the movement needs an auxiliary point, it also rejects that point's current display
 * name, so the two never share a name. Initial and next names follow the base search through
 * NameCache and the dat, and the current name is read from the shared cache under the Point id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    public class DisplayNameGeneratorPoint : DisplayNameGeneratorBase
    {
        #region Fields

        /// <summary>
        /// Called on every candidate check, so it reflects the auxiliary point's name at the moment
        /// of checking, not at construction.
        /// </summary>
        private readonly Func<string> getHelpPositionDisplayNameFunc;
        /// <summary>
        /// When false, the auxiliary point's name is never consulted.
        /// </summary>
        private readonly bool needsHelpPoint;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Existence is checked with IsVariableInitialized, and the auxiliary name comes from the
        /// movement's GetHelpPositionDisplayName.
        /// </summary>
        public DisplayNameGeneratorPoint(MovementBase movementBase)
            : this(
            movementBase.OpenReason,
            movementBase.ModuleParameters,
            movementBase.GlobalCache,
            movementBase.NameGeneratorDisplay,
            movementBase.Variables.IsVariableInitialized,
            movementBase.GetHelpPositionDisplayName,
            movementBase.MovementBehaviour.NeedsHelpPoint)
        {
        }

        public DisplayNameGeneratorPoint(
            InlineFormOpenReasons openReason,
            ModuleParameters moduleParameters,
            GlobalCache globalCache,
            DisplayNameGenerator displayNameGenerator,
            Func<string, bool> isVariableExistingFunc,
            Func<string> getHelpPositionDisplayNameFunc,
            bool needsHelpPoint)
            : base(
            openReason,
            moduleParameters,
            globalCache,
            displayNameGenerator,
            isVariableExistingFunc)
        {
            this.getHelpPositionDisplayNameFunc = getHelpPositionDisplayNameFunc;
            this.needsHelpPoint = needsHelpPoint;
        }

        #endregion Constructors

        #region Properties

        public override string DefaultNamePattern => "P{index}";

        public override string ParameterId => "Landalia.PointName";

        #endregion Properties

        #region Methods

        // The Point of a movement is shared between all movements within one e.g. CIRC block.
        // Therefore you use the name from the NameGenerator Point here
        public override string GetCurrentDisplayName()
        {
            // The dictionary lookup throws KeyNotFoundException if nothing has been stored under
            // Point.
            return nameGenerator.GetNameFromCache(NameGeneratorIds.Point);
        }

        protected override IEnumerable<string> GetNamesToCheckInDat(string name)
        {
            // Frame and position variables, global forms first. These four prefixes also form the
            // dat scan pattern.
            yield return $"gF{name}";
            yield return $"gX{name}";

            yield return $"F{name}";
            yield return $"X{name}";
        }

        protected override bool NamesAreOk(string namePattern, long index)
        {
            string newName = GetNewName(namePattern, index);

            foreach (string namePrefix in GetNamesToCheckInDat(newName))
            {
                // NamesAreOk stops at the first existing variable among the four prefixes.
                if (this.isVariableExistingFunc(namePrefix))
                {
                    return false;
                }

                // Ordinal comparison. The function is called again for each prefix until a
                // rejection occurs.
                if (this.needsHelpPoint && string.CompareOrdinal(newName, this.getHelpPositionDisplayNameFunc()) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Methods
    }
}
