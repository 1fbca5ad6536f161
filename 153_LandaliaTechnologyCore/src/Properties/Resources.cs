using System;
using System.Globalization;
using System.Resources;

namespace Landalia.TechnologyCore.Properties
{
    /// <summary>
    /// Application ressources add localized strings for user interface
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.Equals(null, resourceMan))
                {
                    resourceMan = new System.Resources.ResourceManager("Landalia.TechnologyCore.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string AccelerationDisplayName
        {
            get
            {
                return ResourceManager.GetString("AccelerationDisplayName", resourceCulture);
            }
        }

        internal static string AddTriggerDisplayName
        {
            get
            {
                return ResourceManager.GetString("AddTriggerDisplayName", resourceCulture);
            }
        }

        internal static string AnalogChannelDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogChannelDisplayName", resourceCulture);
            }
        }

        internal static string AnalogControlDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogControlDisplayName", resourceCulture);
            }
        }

        internal static string AnalogDelayDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogDelayDisplayName", resourceCulture);
            }
        }

        internal static string AnalogFactorDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogFactorDisplayName", resourceCulture);
            }
        }

        internal static string AnalogOffsetDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogOffsetDisplayName", resourceCulture);
            }
        }

        internal static string AnalogOnOffDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogOnOffDisplayName", resourceCulture);
            }
        }

        internal static string AnalogValueDisplayName
        {
            get
            {
                return ResourceManager.GetString("AnalogValueDisplayName", resourceCulture);
            }
        }

        internal static string AngleDisplayName
        {
            get
            {
                return ResourceManager.GetString("AngleDisplayName", resourceCulture);
            }
        }

        internal static string ApproximationDistanceDisplayName
        {
            get
            {
                return ResourceManager.GetString("ApproximationDistanceDisplayName", resourceCulture);
            }
        }

        internal static string ApxEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("ApxEnabledDisplayName", resourceCulture);
            }
        }

        internal static string AtLeastTwoRobotsMustBeSelected
        {
            get
            {
                return ResourceManager.GetString("AtLeastTwoRobotsMustBeSelected", resourceCulture);
            }
        }

        internal static string AxisAccelerationDisplayName
        {
            get
            {
                return ResourceManager.GetString("AxisAccelerationDisplayName", resourceCulture);
            }
        }

        internal static string AxisVelocityDisplayName
        {
            get
            {
                return ResourceManager.GetString("AxisVelocityDisplayName", resourceCulture);
            }
        }

        internal static string BaseIndexDisplayName
        {
            get
            {
                return ResourceManager.GetString("BaseIndexDisplayName", resourceCulture);
            }
        }

        internal static string BaseNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("BaseNameDisplayName", resourceCulture);
            }
        }

        internal static string BaseTypeDisplayName
        {
            get
            {
                return ResourceManager.GetString("BaseTypeDisplayName", resourceCulture);
            }
        }

        internal static string BlendingText
        {
            get
            {
                return ResourceManager.GetString("BlendingText", resourceCulture);
            }
        }

        internal static string BlendingTypeContDisplayName
        {
            get
            {
                return ResourceManager.GetString("BlendingTypeContDisplayName", resourceCulture);
            }
        }

        internal static string BlendingTypeNearDisplayName
        {
            get
            {
                return ResourceManager.GetString("BlendingTypeNearDisplayName", resourceCulture);
            }
        }

        internal static string BlendingTypeOffDisplayName
        {
            get
            {
                return ResourceManager.GetString("BlendingTypeOffDisplayName", resourceCulture);
            }
        }

        internal static string CircTypeBaseDisplayName
        {
            get
            {
                return ResourceManager.GetString("CircTypeBaseDisplayName", resourceCulture);
            }
        }

        internal static string CircTypePathDisplayName
        {
            get
            {
                return ResourceManager.GetString("CircTypePathDisplayName", resourceCulture);
            }
        }

        internal static string CodeGenerationType
        {
            get
            {
                return ResourceManager.GetString("CodeGenerationType", resourceCulture);
            }
        }

        internal static string CodeGenerationTypeExpertCode
        {
            get
            {
                return ResourceManager.GetString("CodeGenerationTypeExpertCode", resourceCulture);
            }
        }

        internal static string CodeGenerationTypeInlineForm
        {
            get
            {
                return ResourceManager.GetString("CodeGenerationTypeInlineForm", resourceCulture);
            }
        }

        internal static string CollisionDetectionFieldEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("CollisionDetectionFieldEnabledDisplayName", resourceCulture);
            }
        }

        internal static string CollisionDetectionGroupName
        {
            get
            {
                return ResourceManager.GetString("CollisionDetectionGroupName", resourceCulture);
            }
        }

        internal static string CollisionDetectionSetNumberDisplayName
        {
            get
            {
                return ResourceManager.GetString("CollisionDetectionSetNumberDisplayName", resourceCulture);
            }
        }

        internal static string Comment
        {
            get
            {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }

        internal static string CommentNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommentNameDisplayName", resourceCulture);
            }
        }

        internal static string CommentTimestampDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommentTimestampDisplayName", resourceCulture);
            }
        }

        internal static string CommentTimestampTimeDisplayName
        {
            get
            {
                return ResourceManager.GetString("CommentTimestampTimeDisplayName", resourceCulture);
            }
        }

        internal static string ConditionalStopConditionDisplayName
        {
            get
            {
                return ResourceManager.GetString("ConditionalStopConditionDisplayName", resourceCulture);
            }
        }

        internal static string ConditionalStopEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("ConditionalStopEnabledDisplayName", resourceCulture);
            }
        }

        internal static string ConditionalStopOnStartFalseDescription
        {
            get
            {
                return ResourceManager.GetString("ConditionalStopOnStartFalseDescription", resourceCulture);
            }
        }

        internal static string ConditionalStopOnStartTrueDescription
        {
            get
            {
                return ResourceManager.GetString("ConditionalStopOnStartTrueDescription", resourceCulture);
            }
        }

        internal static string ConstantVelocityEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("ConstantVelocityEnabledDisplayName", resourceCulture);
            }
        }

        internal static string ConstantVelocityEndDescription
        {
            get
            {
                return ResourceManager.GetString("ConstantVelocityEndDescription", resourceCulture);
            }
        }

        internal static string ConstantVelocityOnStartFalseDescription
        {
            get
            {
                return ResourceManager.GetString("ConstantVelocityOnStartFalseDescription", resourceCulture);
            }
        }

        internal static string ConstantVelocityOnStartTrueDescription
        {
            get
            {
                return ResourceManager.GetString("ConstantVelocityOnStartTrueDescription", resourceCulture);
            }
        }

        internal static string ConstantVelocityStartDescription
        {
            get
            {
                return ResourceManager.GetString("ConstantVelocityStartDescription", resourceCulture);
            }
        }

        internal static string ConstantVelocityTypeDisplayName
        {
            get
            {
                return ResourceManager.GetString("ConstantVelocityTypeDisplayName", resourceCulture);
            }
        }

        internal static string ExpertKrlExpressionMustNotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("ExpertKrlExpressionMustNotBeEmpty", resourceCulture);
            }
        }

        internal static string FrameDataGroupName
        {
            get
            {
                return ResourceManager.GetString("FrameDataGroupName", resourceCulture);
            }
        }

        internal static string HelpPointNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("HelpPointNameDisplayName", resourceCulture);
            }
        }

        internal static string HelpPointNameEqualsPointName
        {
            get
            {
                return ResourceManager.GetString("HelpPointNameEqualsPointName", resourceCulture);
            }
        }

        internal static string HopDataGroupName
        {
            get
            {
                return ResourceManager.GetString("HopDataGroupName", resourceCulture);
            }
        }

        internal static string HopDataNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopDataNameDisplayName", resourceCulture);
            }
        }

        internal static string HopMoveIndirectDataNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopMoveIndirectDataNameDisplayName", resourceCulture);
            }
        }

        internal static string HopStartApproximationDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopStartApproximationDisplayName", resourceCulture);
            }
        }

        internal static string HopStartGroupName
        {
            get
            {
                return ResourceManager.GetString("HopStartGroupName", resourceCulture);
            }
        }

        internal static string HopStartHeightDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopStartHeightDisplayName", resourceCulture);
            }
        }

        internal static string HopStartVelocityDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopStartVelocityDisplayName", resourceCulture);
            }
        }

        internal static string HopTargetApproximationDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopTargetApproximationDisplayName", resourceCulture);
            }
        }

        internal static string HopTargetGroupName
        {
            get
            {
                return ResourceManager.GetString("HopTargetGroupName", resourceCulture);
            }
        }

        internal static string HopTargetHeightDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopTargetHeightDisplayName", resourceCulture);
            }
        }

        internal static string HopTargetParamsVisibleDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopTargetParamsVisibleDisplayName", resourceCulture);
            }
        }

        internal static string HopTargetVelocityDisplayName
        {
            get
            {
                return ResourceManager.GetString("HopTargetVelocityDisplayName", resourceCulture);
            }
        }

        internal static string InvalidCharacterInString
        {
            get
            {
                return ResourceManager.GetString("InvalidCharacterInString", resourceCulture);
            }
        }

        internal static string InvalidExpertKrlExpression
        {
            get
            {
                return ResourceManager.GetString("InvalidExpertKrlExpression", resourceCulture);
            }
        }

        internal static string IoDelayDisplayName
        {
            get
            {
                return ResourceManager.GetString("IoDelayDisplayName", resourceCulture);
            }
        }

        internal static string IoNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("IoNameDisplayName", resourceCulture);
            }
        }

        internal static string IoNumberDisplayName
        {
            get
            {
                return ResourceManager.GetString("IoNumberDisplayName", resourceCulture);
            }
        }

        internal static string IoPathDisplayName
        {
            get
            {
                return ResourceManager.GetString("IoPathDisplayName", resourceCulture);
            }
        }

        internal static string IoStateDisplayName
        {
            get
            {
                return ResourceManager.GetString("IoStateDisplayName", resourceCulture);
            }
        }

        internal static string IoTriggerTypeDisplayName
        {
            get
            {
                return ResourceManager.GetString("IoTriggerTypeDisplayName", resourceCulture);
            }
        }

        internal static string IsBlendingEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("IsBlendingEnabledDisplayName", resourceCulture);
            }
        }

        internal static string IsExternalTcpDisplayName
        {
            get
            {
                return ResourceManager.GetString("IsExternalTcpDisplayName", resourceCulture);
            }
        }

        internal static string IsGlobalDisplayName
        {
            get
            {
                return ResourceManager.GetString("IsGlobalDisplayName", resourceCulture);
            }
        }

        internal static string LinkedBase
        {
            get
            {
                return ResourceManager.GetString("LinkedBase", resourceCulture);
            }
        }

        internal static string MotionDataGroupName
        {
            get
            {
                return ResourceManager.GetString("MotionDataGroupName", resourceCulture);
            }
        }

        internal static string MotionMode
        {
            get
            {
                return ResourceManager.GetString("MotionMode", resourceCulture);
            }
        }

        internal static string MotionSyncDisplayName
        {
            get
            {
                return ResourceManager.GetString("MotionSyncDisplayName", resourceCulture);
            }
        }

        internal static string MotionSyncGroupDisplayName
        {
            get
            {
                return ResourceManager.GetString("MotionSyncGroupDisplayName", resourceCulture);
            }
        }

        internal static string MotionType
        {
            get
            {
                return ResourceManager.GetString("MotionType", resourceCulture);
            }
        }

        internal static string MovementDataNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("MovementDataNameDisplayName", resourceCulture);
            }
        }

        internal static string MovementParameterFieldEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("MovementParameterFieldEnabledDisplayName", resourceCulture);
            }
        }

        internal static string NoBlendingText
        {
            get
            {
                return ResourceManager.GetString("NoBlendingText", resourceCulture);
            }
        }

        internal static string OriTypeConstantDisplayName
        {
            get
            {
                return ResourceManager.GetString("OriTypeConstantDisplayName", resourceCulture);
            }
        }

        internal static string OriTypeDisplayName
        {
            get
            {
                return ResourceManager.GetString("OriTypeDisplayName", resourceCulture);
            }
        }

        internal static string OriTypeJointDisplayName
        {
            get
            {
                return ResourceManager.GetString("OriTypeJointDisplayName", resourceCulture);
            }
        }

        internal static string OriTypeVarDisplayName
        {
            get
            {
                return ResourceManager.GetString("OriTypeVarDisplayName", resourceCulture);
            }
        }

        internal static string ParameterValidationError
        {
            get
            {
                return ResourceManager.GetString("ParameterValidationError", resourceCulture);
            }
        }

        internal static string PointNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("PointNameDisplayName", resourceCulture);
            }
        }

        internal static string PointNameEqualsHelpPointName
        {
            get
            {
                return ResourceManager.GetString("PointNameEqualsHelpPointName", resourceCulture);
            }
        }

        internal static string PointOfReferenceDisplayName
        {
            get
            {
                return ResourceManager.GetString("PointOfReferenceDisplayName", resourceCulture);
            }
        }

        internal static string Program
        {
            get
            {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }

        internal static string PulseTimeDisplayName
        {
            get
            {
                return ResourceManager.GetString("PulseTimeDisplayName", resourceCulture);
            }
        }

        internal static string RemoveTriggerDisplayName
        {
            get
            {
                return ResourceManager.GetString("RemoveTriggerDisplayName", resourceCulture);
            }
        }

        internal static string RoboTeamRole
        {
            get
            {
                return ResourceManager.GetString("RoboTeamRole", resourceCulture);
            }
        }

        internal static string RobotsToSync
        {
            get
            {
                return ResourceManager.GetString("RobotsToSync", resourceCulture);
            }
        }

        internal static string ShiftDisplayName
        {
            get
            {
                return ResourceManager.GetString("ShiftDisplayName", resourceCulture);
            }
        }

        internal static string SplineActionsCategoryName
        {
            get
            {
                return ResourceManager.GetString("SplineActionsCategoryName", resourceCulture);
            }
        }

        internal static string SplineBlockPointNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("SplineBlockPointNameDisplayName", resourceCulture);
            }
        }

        internal static string SplineLogicDisplayName
        {
            get
            {
                return ResourceManager.GetString("SplineLogicDisplayName", resourceCulture);
            }
        }

        internal static string SplineTriggersEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("SplineTriggersEnabledDisplayName", resourceCulture);
            }
        }

        internal static string StartingPointDisplayName
        {
            get
            {
                return ResourceManager.GetString("StartingPointDisplayName", resourceCulture);
            }
        }

        internal static string StringMustNotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("StringMustNotBeEmpty", resourceCulture);
            }
        }

        internal static string StringToLong
        {
            get
            {
                return ResourceManager.GetString("StringToLong", resourceCulture);
            }
        }

        internal static string StringToShort
        {
            get
            {
                return ResourceManager.GetString("StringToShort", resourceCulture);
            }
        }

        internal static string SyncIdDisplayName
        {
            get
            {
                return ResourceManager.GetString("SyncIdDisplayName", resourceCulture);
            }
        }

        internal static string SyncListDisplayName
        {
            get
            {
                return ResourceManager.GetString("SyncListDisplayName", resourceCulture);
            }
        }

        internal static string SyncMark
        {
            get
            {
                return ResourceManager.GetString("SyncMark", resourceCulture);
            }
        }

        internal static string TargentPointDisplayName
        {
            get
            {
                return ResourceManager.GetString("TargentPointDisplayName", resourceCulture);
            }
        }

        internal static string TeamMember
        {
            get
            {
                return ResourceManager.GetString("TeamMember", resourceCulture);
            }
        }

        internal static string TimerActionDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerActionDisplayName", resourceCulture);
            }
        }

        internal static string TimerActionOffDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerActionOffDisplayName", resourceCulture);
            }
        }

        internal static string TimerActionOffDisplayText
        {
            get
            {
                return ResourceManager.GetString("TimerActionOffDisplayText", resourceCulture);
            }
        }

        internal static string TimerActionOnDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerActionOnDisplayName", resourceCulture);
            }
        }

        internal static string TimerActionOnWithoutResetDisplayText
        {
            get
            {
                return ResourceManager.GetString("TimerActionOnWithoutResetDisplayText", resourceCulture);
            }
        }

        internal static string TimerActionOnWithResetDisplayText
        {
            get
            {
                return ResourceManager.GetString("TimerActionOnWithResetDisplayText", resourceCulture);
            }
        }

        internal static string TimerActionTimeoutDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerActionTimeoutDisplayName", resourceCulture);
            }
        }

        internal static string TimerActionTimeoutDisplayText
        {
            get
            {
                return ResourceManager.GetString("TimerActionTimeoutDisplayText", resourceCulture);
            }
        }

        internal static string TimerBlendingDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerBlendingDisplayName", resourceCulture);
            }
        }

        internal static string TimerNumberDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerNumberDisplayName", resourceCulture);
            }
        }

        internal static string TimerOffExpertFlagDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerOffExpertFlagDisplayName", resourceCulture);
            }
        }

        internal static string TimerResetFlagDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerResetFlagDisplayName", resourceCulture);
            }
        }

        internal static string TimerValueDisplayName
        {
            get
            {
                return ResourceManager.GetString("TimerValueDisplayName", resourceCulture);
            }
        }

        internal static string ToolIndexDisplayName
        {
            get
            {
                return ResourceManager.GetString("ToolIndexDisplayName", resourceCulture);
            }
        }

        internal static string ToolNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("ToolNameDisplayName", resourceCulture);
            }
        }

        internal static string TransferVelocityDisplayName
        {
            get
            {
                return ResourceManager.GetString("TransferVelocityDisplayName", resourceCulture);
            }
        }

        internal static string TriggerAssignmentValueDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerAssignmentValueDisplayName", resourceCulture);
            }
        }

        internal static string TriggerAssignmentVariableDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerAssignmentVariableDisplayName", resourceCulture);
            }
        }

        internal static string TriggerCallDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerCallDisplayName", resourceCulture);
            }
        }

        internal static string TriggerChannelDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerChannelDisplayName", resourceCulture);
            }
        }

        internal static string TriggerDelayDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerDelayDisplayName", resourceCulture);
            }
        }

        internal static string TriggerGroupDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerGroupDisplayName", resourceCulture);
            }
        }

        internal static string TriggerOnStartFalseDescription
        {
            get
            {
                return ResourceManager.GetString("TriggerOnStartFalseDescription", resourceCulture);
            }
        }

        internal static string TriggerOnStartTrueDescription
        {
            get
            {
                return ResourceManager.GetString("TriggerOnStartTrueDescription", resourceCulture);
            }
        }

        internal static string TriggerPrioDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerPrioDisplayName", resourceCulture);
            }
        }

        internal static string TriggerPulseTimeDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerPulseTimeDisplayName", resourceCulture);
            }
        }

        internal static string TriggerStateDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerStateDisplayName", resourceCulture);
            }
        }

        internal static string TriggerTypeDisplayName
        {
            get
            {
                return ResourceManager.GetString("TriggerTypeDisplayName", resourceCulture);
            }
        }

        internal static string UseInlineForm
        {
            get
            {
                return ResourceManager.GetString("UseInlineForm", resourceCulture);
            }
        }

        internal static string ValueToBig
        {
            get
            {
                return ResourceManager.GetString("ValueToBig", resourceCulture);
            }
        }

        internal static string ValueToSmall
        {
            get
            {
                return ResourceManager.GetString("ValueToSmall", resourceCulture);
            }
        }

        internal static string VariableNameInvalid
        {
            get
            {
                return ResourceManager.GetString("VariableNameInvalid", resourceCulture);
            }
        }

        internal static string VariableNameMustNotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("VariableNameMustNotBeEmpty", resourceCulture);
            }
        }

        internal static string VelocityDisplayName
        {
            get
            {
                return ResourceManager.GetString("VelocityDisplayName", resourceCulture);
            }
        }

        internal static string VelocityFieldEnabledDisplayName
        {
            get
            {
                return ResourceManager.GetString("VelocityFieldEnabledDisplayName", resourceCulture);
            }
        }

        internal static string WaitTime
        {
            get
            {
                return ResourceManager.GetString("WaitTime", resourceCulture);
            }
        }

        internal static string WorkSpace
        {
            get
            {
                return ResourceManager.GetString("WorkSpace", resourceCulture);
            }
        }
    }
}
