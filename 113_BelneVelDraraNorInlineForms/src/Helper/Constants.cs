namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Constants used by the inline forms.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The indicator of a new inline form.
        /// </summary>
        public const string NewInlineFormIndicator = "";

        /// <summary>
        /// The name of the technology.
        /// </summary>
        public const string TechName = "draranor";

        /// <summary>
        /// The name of the module.
        /// </summary>
        public const string ModuleName = "TPVW";

        /// <summary>
        /// The name of the resource.
        /// </summary>
        public const string ResourceName = "VwInlineForms";

        /// <summary>
        /// The singularity limit of axis A1.
        /// </summary>
        public const double SingularityAxisA1 = 50.0;

        /// <summary>
        /// The singularity limit of axis A5.
        /// </summary>
        public const double SingularityAxisA5 = 1.1;

        /// <summary>
        /// The maximum tool correction vector.
        /// </summary>
        public const double MaxToolCorrVector = 20.0;

        /// <summary>
        /// The maximum base correction vector.
        /// </summary>
        public const double MaxBaseCorrVector = 20.0;

        /// <summary>
        /// The name of the touch up command.
        /// </summary>
        public const string TouchUpCommandName = "TouchUp";

        /// <summary>
        /// The name of the orientation command.
        /// </summary>
        public const string OrientationCommandName = "Ori";

        /// <summary>
        /// The name of the touch up help point command.
        /// </summary>
        public const string TouchUpHelpCommandName = "Movement.TouchUpHelpPointCommand";

        /// <summary>
        /// The name of the touch up help/target point soft key bar.
        /// </summary>
        public const string TouchUpHelpTargetSkbName = "Movement.TouchUpHelpTargeSoftKeyBar";

        /// <summary>
        /// The name of the touch up soft key bar.
        /// </summary>
        public const string TouchUpSkbName = "Movement.TouchUpSoftKeyBar";

        /// <summary>
        /// The name of the touch up target point command.
        /// </summary>
        public const string TouchUpTargetCommandName = "Movement.TouchUpTargetPointCommand";

        /// <summary>
        /// The name of the help point parameter.
        /// </summary>
        public const string HelpPointParameterName = "helppoint";

        /// <summary>
        /// The name of the target point parameter.
        /// </summary>
        public const string TargetPointParameterName = "targetpoint";

        /// <summary>
        /// The name of the default soft key bar.
        /// </summary>
        public const string SoftKeyBarDefault = "Default";

        /// <summary>
        /// The name of the sps last distance soft key bar.
        /// </summary>
        public const string SoftKeyBarSpsLastDistance = "SpsLastDistanceSoftKeyBar";

        /// <summary>
        /// The name of the sps last distance command.
        /// </summary>
        public const string SpsLastDistanceCommandName = "SpsLastDistanceCommand";

        /// <summary>
        /// The name of the add/delete operator soft key bar.
        /// </summary>
        public const string AddDeleteSoftKeyBar = "AddDelOpBar";

        /// <summary>
        /// The name of the jump/label soft key bar.
        /// </summary>
        public const string JumpLabelSoftKeyBar = "JumpLabelOpBar";

        /// <summary>
        /// The name of the add operator command.
        /// </summary>
        public const string AddOpButtonCommand = "AddOperator";

        /// <summary>
        /// The name of the delete operator command.
        /// </summary>
        public const string DeleteOpButtonCommand = "DeleteOperator";

        /// <summary>
        /// The name of the jump operator command.
        /// </summary>
        public const string JumpButtonCommand = "JumpOperator";

        /// <summary>
        /// The name of the label operator command.
        /// </summary>
        public const string LabelButtonCommand = "LabelOperator";

        /// <summary>
        /// The name of the sps provider.
        /// </summary>
        public const string VwSpsProviderName = "draranor.vw_sps";

        /// <summary>
        /// The name of the sps command.
        /// </summary>
        public const string VwSpsCommandName = "VW_SPS";

        /// <summary>
        /// The name of the move provider.
        /// </summary>
        public const string MoveProviderName = "draranor.move8";

        /// <summary>
        /// The name of the move command.
        /// </summary>
        public const string MoveCommandName = "move8";

        /// <summary>
        /// The name of the search provider.
        /// </summary>
        public const string SearchProviderName = "draranor.suchen8";

        /// <summary>
        /// The name of the search command.
        /// </summary>
        public const string SearchCommandName = "suchen8";

        /// <summary>
        /// The name of the spline provider.
        /// </summary>
        public const string SplineSplProviderName = "draranor.spline";

        /// <summary>
        /// The name of the spline movement command.
        /// </summary>
        public const string SplineMovementCommandName = "spline";

        /// <summary>
        /// The name of the spline block provider.
        /// </summary>
        public const string SplineBlockProviderName = "draranor.splineblock";

        /// <summary>
        /// The name of the spline block command.
        /// </summary>
        public const string SplineBlockCommandName = "splineblock";

        /// <summary>
        /// The name of the end spline provider.
        /// </summary>
        public const string EndSplProviderName = "draranor.endspline";

        /// <summary>
        /// The name of the end spline command.
        /// </summary>
        public const string EndSplCommandName = "endspline";

        /// <summary>
        /// The name of the step provider.
        /// </summary>
        public const string StepProviderName = "draranor.step.st_nr";

        /// <summary>
        /// The name of the constant comment provider.
        /// </summary>
        public const string ConstantCommentProviderName = "draranor.global.constantcomment";

        /// <summary>
        /// The name of the comment provider.
        /// </summary>
        public const string CommentProviderName = "draranor.vw_com.comment";

        /// <summary>
        /// The name of the comment command.
        /// </summary>
        public const string VwCommentCommandName = "vw_com";

        /// <summary>
        /// The name of the step command.
        /// </summary>
        public const string StepCommandName = "step";

        /// <summary>
        /// The name of the jump/label command.
        /// </summary>
        public const string JumpLabelCommandName = "control";

        /// <summary>
        /// The name of the jump/label provider.
        /// </summary>
        public const string JumpLabelProviderName = "draranor.control";

        /// <summary>
        /// The name of the user command.
        /// </summary>
        public const string VwuserCommandName = "VWUser";

        /// <summary>
        /// The name of the user provider.
        /// </summary>
        public const string VwuserProviderName = "draranor.Vw_sps.User";
    }
}
