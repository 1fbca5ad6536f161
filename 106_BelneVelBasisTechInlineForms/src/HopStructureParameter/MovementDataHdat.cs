/*
 * Holds the start and destination parameters of a HDAT hop structure and binds them to an
 * inline-form parameter list. Each numeric value is a double with a string twin that formats and
 * parses it with the invariant culture, and IsKrlEntry pairs every KRL field with that twin. The
 * provider movement supplies configuration, controller variables, point data and the form
 * generator. AddToInlineForm or InsertIntoInlineForm must run first to create the button. Update
 * and UpdateTranslation then refresh pictures and labels to match whether the Hop shows a separate
 * target group.
 */
using System;
using System.Globalization;
using BelneVel.BasisTech.InlineForms.Movement;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.InlineFormGeneration.Attributes;
using BelneVel.Common.Technology.Krl;
using BelneVel.Common.Technology.Krl.Attributes;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.MovementBasics.Structures;


namespace BelneVel.BasisTech.InlineForms.HopStructureParameter
{
    /// <summary>
    /// UpdateTranslation later overwrites the label of group 0, switching between the first key
    /// named here and a start-only key.
    /// </summary>
    [KrlType("HDAT")]
    [GroupLabel("BasisTech#ParametersStartAndTargetPosition", "BasisTech#ParametersDestPosition")]
    public class MovementDataHdat : GenericStructure
    {
       
        /// <summary>
        /// Only the configuration goes to the base. The provider itself is kept for variable
        /// lookups, global-point checks and form access in the members below.
        /// </summary>
        public MovementDataHdat(MovementBase provider)
            : base(provider.Configuration)
        {
            this.provider = provider;
        }

        /// <summary>
        ///     Gets or sets the destination position's acceleration. Represents the ACC statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("ACC_DEST", "DestPosAcc")]
        [Unit("%")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(500d)]
        [IsVisibleInParaList(dynConditionIndex: -1, dynConditionValue: 1)]
        [Label("BasisTech#DestPosAcceleration")]
        public double DestPosAcceleration { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the destination position's acceleration. </summary>
        public string DestPosAcc
        {
            // The invariant culture keeps the decimal point fixed, so 0.5 is written as "0.5" and
            // never with a locale comma.
            get { return DestPosAcceleration.ToString(CultureInfo.InvariantCulture); }
            // double.Parse throws on null or unparsable text, so the numeric property only changes
            // on valid input.
            set { DestPosAcceleration = double.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        ///     Gets or sets the destination position's approximation distance. Represents the APO statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("APO_DEST", "DestPosApproxDistance")]
        [Unit("mm")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(250)]
        [IsVisibleInParaList(dynConditionIndex: -1, dynConditionValue: 1)]
        [Label("BasisTech#DestPosApproximationDistance")]
        public double DestPosApproximationDistance { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the destination position's approximation distance. </summary>
        public string DestPosApproxDistance
        {
            get {
                // Reading the string clamps the stored approximation distance to the destination
                // height and writes the result back, so this getter changes state. With the
                // defaults 250 and 200 it returns "200" and DestPosApproximationDistance becomes
                // 200. A value below the height, such as 150 with height 200, stays as is.
                DestPosApproximationDistance = (DestPosApproximationDistance < DestPositionHeight) ? DestPosApproximationDistance : DestPositionHeight;
                return DestPosApproximationDistance.ToString(CultureInfo.InvariantCulture); }
            set { DestPosApproximationDistance = double.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        ///     Gets or sets the destination position's height. Represents the HT statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("HT_DEST", "DestPosHeight")]
        [Unit("mm")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(200d)]
        [IsVisibleInParaList(dynConditionIndex: -1, dynConditionValue: 1)]
        [Label("BasisTech#DestPositionHeight")]
        public double DestPositionHeight { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the destination position's height. </summary>
        public string DestPosHeight
        {
            get { return DestPositionHeight.ToString(CultureInfo.InvariantCulture); }
            set { DestPositionHeight = double.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        ///     Gets or sets the destination position's velocity. Represents the VEL statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("VEL_DEST", "DestPositionVel")]
        [Unit("m/s")]
        [Min(0)]
        [Step(0.1)]
        [Max(2)]
        [DefaultValue(2)]
        [IsVisibleInParaList(dynConditionIndex: -1, dynConditionValue: 1)]
        [Label("BasisTech#DestPositionVelocity")]
        public double DestPositionVelocity { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the destination position's velocity. </summary>
        public string DestPositionVel
        {
            get { return DestPositionVelocity.ToString(CultureInfo.InvariantCulture); }
            set { DestPositionVelocity = double.Parse(value, CultureInfo.InvariantCulture); }
        }
        /// <summary>
        /// These limits are applied to the button's MaxLength. The global limit is one shorter,
        /// matching the single "g" that VariableName can prefix.
        /// </summary>
        public static readonly int MaxGlobalHdatDataDisplayNameLength = 22;
        public static readonly int MaxHdatDataDisplayNameLength = 23;
        /// <summary>
        /// Shown as the parameter button's value and appended after "H" in VariableName.
        /// </summary>
        public string DisplayName { get; set; }
        

        /// <summary>
        ///     Gets or sets the start position's acceleration. Represents the ACC statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("ACC_START", "StartPosAcc")]
        [Unit("%")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(500d)]
        [IsVisibleInParaList(dynConditionIndex: -1, dynConditionValue: 0)]
        [Label("BasisTech#StartPosAcceleration")]
        public double StartPosAcceleration { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the start position's acceleration. </summary>
        public string StartPosAcc
        {
            get { return StartPosAcceleration.ToString(CultureInfo.InvariantCulture); }
            set { StartPosAcceleration = double.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        ///     Gets or sets the start position's approximation distance. Represents the APO statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("APO_START", "StartPosApproxDistance")]
        [Unit("mm")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(200)]
        [IsVisibleInParaList(dynConditionIndex: 1, dynConditionValue: 0)]
        [Label("BasisTech#StartPosApproximationDistance")]
        public double StartPosApproximationDistance { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the start position's approximation distance. </summary>
        public string StartPosApproxDistance
        {
            get {
                // This is the same clamp for the start. With the defaults of 200 for the distance
                // and 250 for the height, the value stays 200. Lowering StartPositionHeight to 100
                // makes the next read return "100" and store it.
                StartPosApproximationDistance = (StartPosApproximationDistance < StartPositionHeight) ? StartPosApproximationDistance : StartPositionHeight;
                return StartPosApproximationDistance.ToString(CultureInfo.InvariantCulture); }
            set { StartPosApproximationDistance = double.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        ///     Gets or sets the start position's height. Represents the HT statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("HT_START", "StartPosHeight")]
        [Unit("mm")]
        [Min(0)]
        [Step(1)]
        [Max(500)]
        [DefaultValue(250)]
        [IsVisibleInParaList(dynConditionIndex: 0, dynConditionValue: 0)]
        [Label("BasisTech#StartPositionHeight")]
        public double StartPositionHeight { get; set; }

        /// <summary>
        ///     Gets or sets the start position's velocity. Represents the VEL statement in a HDAT variable.
        /// </summary>
        [IsKrlEntry("VEL_START", "StartPosVel")]
        [Unit("m/s")]
        [Min(0)]
        [Step(0.1)]
        [Max(2)]
        [DefaultValue(2)]
        [IsVisibleInParaList(dynConditionIndex: 2, dynConditionValue: 0)]
        [Label("BasisTech#StartPositionVelocity")]
        public double StartPositionVelocity { get; set; }

        /// <summary>
        ///     Gets or sets a string that represents the start position's velocity. </summary>
        public string StartPosVel
        {
            get { return StartPositionVelocity.ToString(CultureInfo.InvariantCulture); }
            set { StartPositionVelocity = double.Parse(value, CultureInfo.InvariantCulture); }
        }

        public override string VariableName
        {
            get
            {
                // The "g" prefix needs both the configuration switch and a global point. Otherwise
                // the name is just "H" plus DisplayName, so DisplayName "1" gives "gH1" or "H1".
                return (this.provider.Configuration.GetValue<bool>("BelneVel.Techhandler.MovementBasic.MovementBase.PDATglobal_WhenE6POSglobal") &&
                        provider.PointParamData.IsGlobal
                    ? "g"
                    : string.Empty) + "H" + DisplayName;
            }
        }

        /// <summary>
        /// Both velocity limits follow the controller variable $VEL_MA.CP times 5.0 rather than the
        /// base limit. For example, a value of 0.4 gives a maximum of 2.0. All other properties
        /// keep the base rule.
        /// </summary>
        protected override double GetMax(string propertyName)
        {
            if (propertyName == "StartPositionVelocity" || propertyName == "DestPositionVelocity")
            {
                return provider.Variables.GetDoubleVariable(@"$VEL_MA.CP") * 5.0;
            }

            return base.GetMax(propertyName);
        }

        /// <summary>
        /// Does nothing until a button exists. It pushes the current values into the parameter list
        /// and then makes sure each group has its picture. An existing picture gets its path
        /// updated, so a second picture with the same key is never added.
        /// </summary>
        public void Update()
        {
            if (button != null)
            {
                button.ParameterList.UpdateFrom(this);

                var bew = provider as BasisTech.InlineForms.Movement.Hop;

                var startParamGroup = button.ParameterList.GetGroup(0);
                // Group 1 is only fetched while the Hop shows a separate target group; otherwise
                // the destination values get no group and no picture.
                var targetParamGroup = bew.IsHopTargetParamGroupVisible ? button.ParameterList.GetGroup(1) : null;

                if (startParamGroup.ContainsChildWithKey("StartGroupPicture"))
                {
                    var picture = startParamGroup.GetChildByName("StartGroupPicture") as InlineFormPicture;

                    if (picture != null)
                    {
                        // With a visible target group, the start picture shows only the start.
                        // Without it, the combined start-and-target picture is used, since the
                        // start values then stand for both ends.
                        picture.Path = (bew != null && bew.IsHopTargetParamGroupVisible)
                        ? "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopStart.png"
                        : "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopStartAndTarget.png";
                    }
                }
                else
                {
                    var sPic = startParamGroup.AddPicture("StartGroupPicture",
                        (bew != null && bew.IsHopTargetParamGroupVisible)
                             ? "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopStart.png"
                             : "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopStartAndTarget.png"
                        );

                    sPic.Label = "Scematic";
                }
                

                if (targetParamGroup != null)
                {
                    if (targetParamGroup.ContainsChildWithKey("TargetGroupPicture"))
                    {
                        var picture = targetParamGroup.GetChildByName("TargetGroupPicture") as InlineFormPicture;

                        if (picture != null)
                        {
                            picture.Path = "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopTarget.png";
                        }
                    }
                    else
                    {
                        var tPic = targetParamGroup.AddPicture("TargetGroupPicture",
                            "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopTarget.png");
                        tPic.Label = "Scematic";
                    }
                }

                // UpdateTranslation ends by refreshing the visible parameter list, so it runs
                // after all pictures are in place.
                UpdateTranslation();
            }
        }

        /// <summary>
        /// Only acts when the provider is a Hop. It switches the group 0 labels between
        /// start-specific keys and generic position keys, depending on whether the target group is
        /// shown. Height, approximation distance and velocity are relabelled without a check, so
        /// those children must exist in group 0. The acceleration child is tested first because it
        /// may be absent.
        /// </summary>
        void UpdateTranslation()
        {
            Hop bew;
            if ((bew = provider as Hop) != null)
            {
                var startParamGroup = button.ParameterList.GetGroup(0);
                startParamGroup.Label = (bew.IsHopTargetParamGroupVisible) ? "BasisTech#ParametersStartPosition" : "BasisTech#ParametersStartAndTargetPosition";

                startParamGroup.GetChildByName("StartPositionHeight").Label = (bew.IsHopTargetParamGroupVisible) ? "BasisTech#StartPositionHeight" : "BasisTech#PositionHeight";
                startParamGroup.GetChildByName("StartPosApproximationDistance").Label = (bew.IsHopTargetParamGroupVisible) ? "BasisTech#StartPosApproximationDistance" : "BasisTech#PosApproximationDistance";
                startParamGroup.GetChildByName("StartPositionVelocity").Label = (bew.IsHopTargetParamGroupVisible) ? "BasisTech#StartPositionVelocity" : "BasisTech#PositionVelocity";
                if (startParamGroup.ContainsChildWithKey("StartPosAcceleration"))
                {
                    startParamGroup.GetChildByName("StartPosAcceleration").Label = (bew.IsHopTargetParamGroupVisible) ? "BasisTech#StartPosAcceleration" : "BasisTech#PosAcceleration";

                }

                bew.InlineFormGenerator.RefreshVisibleParameterList();
            }
        }

        /// <summary>
        /// Creates the button with the change callback and this structure as its data, then sets
        /// its text and length limit. It adds the start picture, adds the target picture when that
        /// group is visible, and relabels. Pictures are added without looking for existing ones, so
        /// this suits a fresh button; later refreshes go through Update.
        /// </summary>
        internal InlineFormParameterListButton AddToInlineForm(Action<ChildBase, string, string> onChanged,
            string parameterId)
        {
            button = provider.InlineFormGenerator.AddParameterListButton(parameterId, onChanged, null, this);
            button.Value = DisplayName;
            button.MaxLength = provider.PointParamData.IsGlobal ? MaxGlobalHdatDataDisplayNameLength : MaxHdatDataDisplayNameLength;

            var bew = provider as Hop;

            var startParamGroup = button.ParameterList.GetGroup(0);
            var targetParamGroup = bew.IsHopTargetParamGroupVisible ? button.ParameterList.GetGroup(1) : null;
            

            var sPic = startParamGroup.AddPicture("StartGroupPicture",
                (bew != null && bew.IsHopTargetParamGroupVisible)
                     ? "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopStart.png"
                     : "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopStartAndTarget.png"
                );
            sPic.Label = "Scematic";

            if (targetParamGroup != null)
            {
                var tPic = targetParamGroup.AddPicture("TargetGroupPicture",
                    "pack://application:,,,/BelneVel.BasisTech.InlineForms;component/Resources/Images/HopTarget.png");
                tPic.Label = "Scematic";
            }

            UpdateTranslation();

            return button;
        }

        /// <summary>
        /// Places the button at index when that index lies within the current children; otherwise
        /// it appends the button. With five children, count is 4: index 4 inserts before the last
        /// child and index 5 appends. Unlike AddToInlineForm, it passes no change callback and adds
        /// no pictures or labels.
        /// </summary>
        internal InlineFormParameterListButton InsertIntoInlineForm(int index, string parameterId)
        {
            var count = provider.InlineFormGenerator.GetChildCount() - 1;

            if (index > count)
            {
                button = provider.InlineFormGenerator.AddParameterListButton(parameterId, this);
            }
            else
            {
                button = provider.InlineFormGenerator.InsertParameterListButton(parameterId, index, this);
            }

            button.Value = DisplayName;

            return button;
        }

        /// <summary>
        ///     Gets or sets a string that represents the start position's height. </summary>
        public string StartPosHeight
        {
            get { return StartPositionHeight.ToString(CultureInfo.InvariantCulture); }
            set { StartPositionHeight = double.Parse(value, CultureInfo.InvariantCulture); }
        }
        /// <summary>
        /// Null until AddToInlineForm or InsertIntoInlineForm runs. Update checks for that;
        /// UpdateTranslation does not.
        /// </summary>
        protected InlineFormParameterListButton button;
        protected readonly MovementBase provider;
    }
}
