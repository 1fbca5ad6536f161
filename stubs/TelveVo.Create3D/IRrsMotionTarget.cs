// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D.Rrs;

namespace TelveVo.Create3D
{
    /// <summary>A motion target of the host's realistic robot simulation.</summary>
    public interface IRrsMotionTarget
    {
        int Id { get; set; }
        string BaseName { get; set; }
        string ToolName { get; set; }
        bool UseExternalTcp { get; set; }
        CartesianTarget CartesianPosition { get; set; }
        double CycleTime { get; }
        int InternalJointCount { get; }
        int ExternalJointCount { get; }
        ICollection<RrsJointTarget> InternalJoints { get; }
        ICollection<RrsJointTarget> ExternalJoints { get; }
        string RrsConfiguration { get; set; }
        RrsMotionType RrsMotionType { get; set; }
        int RrsTargetType { get; set; }
        RrsFlybyParameters RrsFlybyData { get; set; }
        VCFlybyParameters VCFlybyData { get; set; }
        RrsOrientationInterpolationMode RrsOrientationInterpolationMode { get; set; }
        Rrs.RrsPointAccuracyData RrsPointAccuracyData { get; }
        RrsTargetParameterDefinition RrsTargetParameterDefinition { get; set; }
        void InitializeFrom(IRobotController robotController, RrsMotionTargetInitializationOptions options);
        void SetInternalJoints(ICollection<RrsJointTarget> joints);
        void SetExternalJoints(ICollection<RrsJointTarget> joints);
        void SetTeamSyncParameters(string teamName, List<RcsHandleValue> handles);
    }
}
