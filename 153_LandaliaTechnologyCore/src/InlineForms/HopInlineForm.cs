/*
 * Builds the hop movement inline form, a custom motion whose parameter set and code generator both
 * follow the configuration's HopVersion. The blending flags are hidden, but no blending selector
 * is added. The display text shows transfer velocity, hop data name and an optional Move_Indirect
 * marker in place of path velocity and motion sync. A visibility toggle hides the target height,
 * approximation and velocity; while hidden, their values are parked in three fields and the start
 * values are copied into them. Importing from KRL code uses a hop-specific importer that also
 * reads the hop data variable.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore.InlineForms
{
    public class HopInlineForm : MotionInlineForm
    {
        /// <summary>
        /// These fields hold the target values while the target parameters are hidden.
        /// OnTargetParamsVisibleChanged writes them back when the parameters become visible again.
        /// </summary>
        private double targetPositionApproximation;
        private double targetPositionHeight;
        private double targetPositionVelocity;

        /// <summary>
        /// Parameters are built for the default hop version; when a configuration is passed they
        /// follow the configuration's HopVersion, as code generation does.
        /// </summary>
        public HopInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForHopMovement(TpBasisConfiguration.Default.HopVersion).AddHopImages(), TpBasisConfiguration.Default)
        {
        }

        public HopInlineForm(ITechnology technology, ITpBasisConfiguration configuration) : this(technology, ParameterBuilder.ForHopMovement(configuration.HopVersion).AddHopImages(), configuration)
        {
        }

        public static readonly string Identifier = "HOP";

        public override Motion Motion { get; } = Motion.Custom;

        public override string MotionName { get; } = "Hop";

        public HopInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters, ITpBasisConfiguration configuration) : base(technology, parameters, configuration)
        {
            // Seeding the cache from the current values means that showing the target parameters
            // before ever hiding them restores the values already there.
            targetPositionHeight = TargetPositionHeight;
            targetPositionVelocity = TargetPositionVelocity;
            targetPositionApproximation = TargetPositionApproximation;
            RegisterParameterChangedCallback("HopTargetParamsVisible", OnTargetParamsVisibleChanged);
            ParameterDictionary["IsBlendingEnabled"].SetIsVisible(false);
            ParameterDictionary["ApxEnabled"].SetIsVisible(false);
        }
        
        /// <summary>
        /// Lists the parameters whose change also raises DisplayText. MotionSync and HelpPointName
        /// are absent, matching the parts this display text leaves out.
        /// </summary>
        [PropertyChangedBy("IsGlobal", "PointName", "IsBlendingEnabled", "ApxEnabled", 
            "ToolIndex", "BaseIndex", "HopTransferVelocity", "HopDataName", "HopMoveIndirect", "ToolName", "BaseName", "Point")]
        public override string DisplayText => Name + " " + GetPointNames() + GetBlending() + GetVelocity() + GetHopDatName() + GetMoveIndirect() + GetTool() + GetBase();

        public override string Name => Identifier;

        /// <summary>
        /// While the target parameters are hidden, the start values are copied into them. The
        /// lambdas give fallbacks of 200, 250 and 2 for approximation, height and velocity.
        /// </summary>
        protected double StartPositionApproximation
        {
            get { return GetParameterValue("HopStartApproximation", p => 200d); }
            set { SetParameterValue("HopStartApproximation", value); }
        }

        protected double StartPositionHeight
        {
            get { return GetParameterValue("HopStartHeight", p => 250d); }
            set { SetParameterValue("HopStartHeight", value); }
        }

        protected double StartPositionVelocity
        {
            get { return GetParameterValue("HopStartVelocity", p => 2d); }
            set { SetParameterValue("HopStartVelocity", value); }
        }

        protected double TargetPositionApproximation
        {
            get { return GetParameterValue("HopTargetApproximation", p => 200d); }
            set { SetParameterValue("HopTargetApproximation", value); }
        }

        protected double TargetPositionHeight
        {
            get { return GetParameterValue("HopTargetHeight", p => 250d); }
            set { SetParameterValue("HopTargetHeight", value); }
        }

        protected double TargetPositionVelocity
        {
            get { return GetParameterValue("HopTargetVelocity", p => 2d); }
            set { SetParameterValue("HopTargetVelocity", value); }
        }

        protected virtual string GetHopDatName()
        {
            return " " + ParameterDictionary.GetHopDataName();
        }
        
        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            // Chooses the generator by the configuration's HopVersion, the same version the
            // constructors build the parameter set for.
            if (Configuration.HopVersion == HopVersion.HopWithTriggers)
            {
                return new HopWithTriggersCodeGenerator(ParameterDictionary);
            }
            return new HopCodeGenerator(ParameterDictionary);
        }
        
        /// <summary>
        /// A hop importer is returned so hop data is read in addition to the standard motion
        /// variables.
        /// </summary>
        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new HopStatementParameterImporter(this);
        }
        
        protected virtual string GetMoveIndirect()
        {
            if (ParameterDictionary.GetHopMoveIndirect())
            {
                return " Move_Indirect";
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Shows the transfer velocity instead of path velocity, formatted as "
        /// Vel_Transfer=&lt;value&gt; m/s".
        /// </summary>
        protected override string GetVelocity()
        {
            return " Vel_Transfer=" + ParameterDictionary.GetTransferVelocityAsString() + " m/s";
        }

        private void OnTargetParamsVisibleChanged(IParameterChangedContext context)
        {
            var visibility = context.Parameter.GetValue<bool>();
            SetIsVisible("HopTargetHeight", visibility);
            SetIsVisible("HopTargetApproximation", visibility);
            SetIsVisible("HopTargetVelocity", visibility);
            // Each value is saved before it is overwritten. Example: hiding with target height 300
            // and start height 250 stores 300 in the field and sets the target to 250; showing
            // again writes 300 back.
            if (!visibility)
            {
                // Hide and save target parameters
                targetPositionVelocity = TargetPositionVelocity;
                TargetPositionVelocity = StartPositionVelocity;

                targetPositionApproximation = TargetPositionApproximation;
                TargetPositionApproximation = StartPositionApproximation;
                
                targetPositionHeight = TargetPositionHeight;
                TargetPositionHeight = StartPositionHeight;
            }
            else
            {
                // Restores the values cached at the last hide, or the construction-time values if
                // the parameters were never hidden.
                TargetPositionVelocity = targetPositionVelocity;
                TargetPositionApproximation = targetPositionApproximation;
                TargetPositionHeight = targetPositionHeight;
            }
            // Switches the illustration between two image resources depending on the flag. The
            // separate target image is shown only while the target parameters are visible.
            SetParameterValue("HopStartAndTargetImage", visibility ? "pack://application:,,,/Landalia.TechnologyCore;component/Images/HopStart.png" : "pack://application:,,,/Landalia.TechnologyCore;component/Images/HopStartAndTarget.png");
            SetIsVisible("HopTargetImage", visibility);
        }
    }
}
