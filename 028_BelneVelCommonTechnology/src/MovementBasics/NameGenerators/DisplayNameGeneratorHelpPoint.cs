/*
 * Names the auxiliary point with pattern P{index}. Candidates are checked against variables named
 * X plus the name and, when a point name is known, against that point name, so the auxiliary point
 * does not take the main point's name. GetInitialDisplayName is replaced with its own source
 * order, which consults neither NameCache nor the dat. The current name is read from the shared
 * cache under the HelpPoint id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    public class DisplayNameGeneratorHelpPoint : DisplayNameGeneratorBase
    {
        #region Fields

        /// <summary>
        /// Point name seen by the latest GetInitialDisplayName call, from form or module
        /// parameters. It is kept across calls when neither has one. NamesAreOk reads it, so it
        /// also affects the inherited GetNextDisplayName.
        /// </summary>
        private string pointNameInParameters;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DisplayNameGeneratorHelpPoint" /> class.
        /// </summary>
        /// <param name="movementBase">The movement base.</param>
        public DisplayNameGeneratorHelpPoint(MovementBase movementBase)
            : base(movementBase)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayNameGeneratorHelpPoint"/> class.
        /// </summary>
        /// <param name="openReason">The open reason.</param>
        /// <param name="moduleParameters">The module parameters.</param>
        /// <param name="globalCache">The global cache.</param>
        /// <param name="displayNameGenerator">The display name generator.</param>
        /// <param name="isVariableExistingFunc">The is variable existing function.</param>
        public DisplayNameGeneratorHelpPoint(
            InlineFormOpenReasons openReason,
            ModuleParameters moduleParameters,
            GlobalCache globalCache,
            DisplayNameGenerator displayNameGenerator,
            Func<string, bool> isVariableExistingFunc)
                : base(openReason, moduleParameters, globalCache, displayNameGenerator, isVariableExistingFunc)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Same default as the point generator, which is why candidates are compared against the
        /// point name.
        /// </summary>
        public override string DefaultNamePattern => "P{index}";

        /// <summary>
        /// Own key for the auxiliary point name. The point's key is hard-coded separately below.
        /// </summary>
        public override string ParameterId => "Landalia.HelpPointName";

        #endregion Properties

        #region Methods

        // The HelpPoint of a movement is shared between all movements within one e.g. CIRC block.
        // Therefore you use the name from the NameGenerator HelpPoint here
        public override string GetCurrentDisplayName()
        {
            // The dictionary lookup throws KeyNotFoundException if no name has been stored under
            // HelpPoint through SetNameInCache.
            return nameGenerator.GetNameFromCache(NameGeneratorIds.HelpPoint);
        }

        public override string GetInitialDisplayName(InlineFormParameters parameters)
        {
            if (parameters != null && parameters.ContainsKey("Landalia.PointName"))
            {
                this.pointNameInParameters = parameters["Landalia.PointName"];
            }
            else if (this.moduleParameters.ContainsKey("Landalia.PointName"))
            {
                this.pointNameInParameters = this.moduleParameters["Landalia.PointName"];
            }

            long index = 1;
            string namePattern;

            if (parameters != null && parameters.ContainsKey(ParameterId))
            {
                string name = parameters[ParameterId];

                // Unlike the base list, New keeps the name only when another provider opened the
                // form, and QuickNew is absent. Because && binds tighter than ||, the
                // WasOpenedByAnotherProvider check applies to New alone.
                if (this.openReason.OpenAction == OpenActions.Change ||
                    this.openReason.OpenAction == OpenActions.Paste ||
                    this.openReason.OpenAction == OpenActions.ExternalTouchUp ||
                    this.openReason.OpenAction == OpenActions.New && this.openReason.WasOpenedByAnotherProvider ||
                    this.openReason.OpenAction == OpenActions.Convert ||
                    this.openReason.OpenAction == OpenActions.BlockChange ||
                    this.openReason.OpenAction == OpenActions.ParentChanged)
                {
                    return name;
                }

                namePattern = GetNamePatternFromName(name);
                index = GetLongIndexFromName(name, namePattern);

                if (index == -1)
                {
                    return name;
                }
            }
            else if (this.moduleParameters.ContainsKey("Landalia.PointName"))
            {
                // The pattern and index come from the point's own name. Since NamesAreOk rejects
                // the point name itself, a point named P4 makes the search continue at P5, unless
                // XP5 exists.
                string name = this.moduleParameters["Landalia.PointName"];
                namePattern = GetNamePatternFromName(name);
                index = GetLongIndexFromName(name, namePattern);

                if (index == -1)
                {
                    return name;
                }
            }
            else if (this.globalCache.ContainsKey("Landalia.PointName"))
            {
                // The global cache is read under the point key, not ParameterId. Only the pattern
                // is reused, and the index restarts at 1.
                string name = this.globalCache["Landalia.PointName"].ToString();
                namePattern = GetNamePatternFromName(name);
                index = 1;
            }
            else
            {
                namePattern = DefaultNamePattern;
            }

            // Only NamesAreOk decides. The static NameCache is neither checked nor updated in this
            // method.
            while (!NamesAreOk(namePattern, index))
            {
                index++;
            }

            return GetNewName(namePattern, index);
        }

        protected override IEnumerable<string> GetNamesToCheckInDat(string name)
        {
            // P3 yields XP3, and an empty name yields just X.
            yield return $"X{name}";
        }

        protected override bool NamesAreOk(string namePattern, long index)
        {
            string newName = GetNewName(namePattern, index);

            foreach (string namePrefix in GetNamesToCheckInDat(newName))
            {
                if (this.isVariableExistingFunc(namePrefix))
                {
                    return false;
                }

                // Ordinal, case-sensitive comparison. The check sits inside the loop, but the
                // override yields only one prefix.
                if (!string.IsNullOrEmpty(this.pointNameInParameters) && string.CompareOrdinal(newName, this.pointNameInParameters) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Methods
    }
}
