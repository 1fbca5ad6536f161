/*
 * Names movement data sets: CPDAT{index} for cartesian movements and PDAT{index} otherwise, with
 * the parameter id chosen the same way. Candidates are checked against both the global and the
 * local prefixed variable names, gL/L or gP/P. It uses the base naming path, including NameCache
 * and the dat scan, and its MovementBase constructor passes IsVariableInitialized as the existence
 * check.
 */
using System;
using System.Collections.Generic;

using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    public class DisplayNameGeneratorMovementData : DisplayNameGeneratorBase
    {
        #region Fields

        /// <summary>
        /// Fixed at construction, so the pattern, the parameter key and the checked prefixes cannot
        /// switch for an existing instance.
        /// </summary>
        private readonly bool isCartesian;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The existence check is IsVariableInitialized, not the IsLocalVariableInitialized that
        /// the base MovementBase constructor uses.
        /// </summary>
        public DisplayNameGeneratorMovementData(MovementBase movementBase) : this(movementBase.OpenReason, movementBase.ModuleParameters, movementBase.GlobalCache, movementBase.NameGeneratorDisplay, movementBase.Variables.IsVariableInitialized, movementBase.MovementBehaviour.IsCartesian)
        {
        }

        protected DisplayNameGeneratorMovementData(
            InlineFormOpenReasons openReason,
            ModuleParameters moduleParameters,
            GlobalCache globalCache,
            DisplayNameGenerator displayNameGenerator,
            Func<string, bool> isVariableExistingFunc,
            bool isCartesian)
                : base(openReason, moduleParameters, globalCache, displayNameGenerator, isVariableExistingFunc)
        {
            this.isCartesian = isCartesian;
        }

        #endregion Constructors

        #region Properties

        public override string DefaultNamePattern
        {
            get
            {
                if (this.isCartesian)
                {
                    return "CPDAT{index}"; // LIN MD
                }
                else
                {
                    return "PDAT{index}"; // PTP MD
                }
            }
        }

        /// <summary>
        /// Cartesian and axis movement data are stored under separate keys, so a name from one kind
        /// is never picked up as the source for the other.
        /// </summary>
        public override string ParameterId
        {
            get
            {
                if (this.isCartesian)
                {
                    return "Landalia.MoveDataName";
                }

                return "Landalia.MoveDataPtpName";
            }
        }

        #endregion Properties

        #region Methods

        protected override IEnumerable<string> GetNamesToCheckInDat(string name)
        {
            // For a cartesian CPDAT2, gLCPDAT2 and LCPDAT2 are checked. An empty name yields gL
            // and L, giving the ActualPrefixes value gLL.
            yield return this.isCartesian ? $"gL{name}" : $"gP{name}";
            yield return this.isCartesian ? $"L{name}" : $"P{name}";
        }

        #endregion Methods
    }
}
