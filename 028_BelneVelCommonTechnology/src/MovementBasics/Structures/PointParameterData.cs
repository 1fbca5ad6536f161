/*
 * Holds a movement's point-level IsGlobal flag and keeps the inline form in step with it. Setting
 * IsGlobal relabels the Point parameter-list button and switches the name length limits of the
 * Point and MovementData buttons between the provider's global and non-global values. It then
 * refreshes the form and the visible parameter list. Update rebuilds the Point button's list from
 * the provider's FrameData and this structure, while the overrides decide where IsGlobal is placed
 * and why it may be disabled. Every button lookup goes through GetParamListButton, which returns
 * null rather than failing when part of the provider is missing.
 */
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.Krl.Attributes;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    [ValueNamePrefix("Landalia")]
    [GroupLabel("TechHandler#PointParamListGroupLabel", "TechHandler#PointParamListGroupLabel")]
    public class PointParameterData : GenericStructure
    {
        private readonly MovementBase provider;

        /// <summary>
        /// Backing field for IsGlobal; writing it directly skips the button and form updates that
        /// the setter performs.
        /// </summary>
        private bool isGlobal;

        public PointParameterData(MovementBase provider)
            : base(provider.Configuration)
        {
            this.provider = provider;
        }

        public override string VariableName => string.Empty;

        [IsVisibleInParaList(-1)]
        [IsCheckBox(true)]
        [Label("TechHandler#IsGlobal")]
        [ParameterId("Landalia.IsGlobalPoint")]
        [IsKrlEntry("IsGlobalPoint")]
        [DefaultValue(false)]
        public bool IsGlobal
        {
            get
            {
                return this.isGlobal;
            }

            set
            {
                this.isGlobal = value;

                var paramListButton = this.GetParamListButton("Point");
                // If the Point button is not found, nothing past the stored value runs: the
                // MovementData limit and the form refresh are skipped too.
                if (paramListButton != null)
                {
                    paramListButton.Label = value ? "GLOBAL" : string.Empty;
                    paramListButton.MaxLength = value
                        ? this.provider.MaxGlobalPointDisplayNameLength
                        : this.provider.MaxPointDisplayNameLength;

                    // The same local is reused for the MovementData button, so it has its own null
                    // check.
                    paramListButton = this.GetParamListButton("MovementData");
                    if (paramListButton != null)
                    {
                        paramListButton.MaxLength = value
                            ? this.provider.MaxGlobalMovementDataDisplayNameLength
                            : this.provider.MaxMovementDataDisplayNameLength;
                    }

                    this.provider.InlineFormGenerator.RefreshInlineForm();
                    // FrameData is passed before this structure, the same order that Update uses.
                    this.provider.InlineFormGenerator.GetVisibleParameterList()?.UpdateFrom(new GenericStructure[] { this.provider.FrameData, this });
                }
            }
        }

        internal void Update()
        {
            var paramListButton = this.GetParamListButton("Point");

            // Only structures with at least one property visible in the parameter list are added,
            // FrameData first. If neither qualifies, an empty array is still passed on.
            var genericStructures = new List<GenericStructure>();
            if (this.provider.FrameData.GetPropertiesVisibleInParameterList().Any())
            {
                genericStructures.Add(this.provider.FrameData);
            }

            if (this.GetPropertiesVisibleInParameterList().Any())
            {
                genericStructures.Add(this);
            }

            // The list is built before this check, so a missing Point button simply discards it.
            if (paramListButton == null)
            {
                return;
            }

            paramListButton.ParameterList.UpdateFrom(genericStructures.ToArray());
        }

        protected internal override string GetDisabledDisplayTextInParameterList(string propertyName)
        {
            // The home-position test comes first, so a home point reports that message even when
            // the user also lacks TouchUpGlobal rights.
            if (propertyName == nameof(this.IsGlobal) && this.provider.Position.IsHomePos)
            {
                return "TechHandler#HomePosMustNotBeChangedToGlobalPosition";
            }
            else if (propertyName == nameof(this.IsGlobal) && !this.provider.UserAccess.HasRights("TouchUpGlobal"))
            {
                return "TechHandler#UserInsufficientRightsForGlobalTouchUp";
            }

            return base.GetDisabledDisplayTextInParameterList(propertyName);
        }

        protected internal override int GetPositionInParameterList(string propertyName)
        {
            if (propertyName == nameof(IsGlobal))
            {
                // IsGlobal takes the first slot for the listed single-point motion types; spline
                // blocks and any other movement type get -1.
                switch (this.provider.MovementBehaviour.Movement)
                {
                    case Movements.LIN:
                    case Movements.PTP:
                    case Movements.SPL:
                    case Movements.SPTP:
                    case Movements.SLIN:
                    case Movements.HOP:
                        return 0;
                    case Movements.SplineBlock:
                    case Movements.SplineBlockPtp:
                        return -1;
                    default:
                        return -1;
                }
            }

            return base.GetPositionInParameterList(propertyName);
        }

        private BelneVel.Common.Technology.InlineFormGeneration.InlineFormParameterListButton GetParamListButton(string key)
        {
            // Returns null when any link in the lookup chain is missing. The as cast also yields
            // null when the child under that key is some other control type.
            if (this.provider == null || this.provider.InlineFormGenerator == null || this.provider.NameGeneratorDisplay == null)
            {
                return null;
            }

            return this.provider.InlineFormGenerator.GetChildByKey(this.provider.NameGeneratorDisplay.GetParameterId(key))
                as BelneVel.Common.Technology.InlineFormGeneration.InlineFormParameterListButton;
        }
    }
}
