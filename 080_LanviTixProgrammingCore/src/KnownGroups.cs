/*
 * String constants naming the statement groups, sorted by the comments into root, root command and
 * root additional sets. Because they are const, their values are copied into calling assemblies at
 * compile time.
 */
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Defines the well known groups for robot statements.
    /// </summary>
    public static class KnownGroups
    {
        // Root
        public const string Root = "Root";
        public const string Motion = "Motion";
        public const string RootCommands = "RootCommands";
        public const string RootAdditional = "RootAdditional";


        // Root Commands
        public const string Functions = "Functions";
        public const string ControlFlow = "ControlFlow";
        public const string Expert = "Expert";
        public const string Path = "Path";
        public const string SplineBlock = "SplineBlock";
        /// <summary>
        /// Unlike the other constants, these two values reverse the word order of their names
        /// ("ExpertSingle", "ExpertSplineBlock"), so refer to the constant rather than typing the
        /// string.
        /// </summary>
        public const string SingleExpert = "ExpertSingle";
        public const string SplineBlockExpert = "ExpertSplineBlock";
        public const string InputOutput = "InputOutput";
        public const string AdvanceRun = "AdvanceRun";
        public const string Interrupt = "Interrupt";

        // Root Additional
        public const string Logic = "Logic";
        public const string LogicInitialization = "LogicInitialization";
        public const string LogicVariables = "LogicVariables";
        public const string LogicMain = "LogicMain";
        public const string Loops = "Loops";
        public const string Miscellaneous = "Miscellaneous";
        public const string Comments = "Comments";
        public const string Simulation = "Simulation";

        /// <summary>
        /// The remaining groups stand outside the three commented sets.
        /// </summary>
        public const string RecentCommands = "RecentCommands";

        public const string AdditionalMotions = "AdditionalMotions";
        public const string AdditionalMotionCommands = "AdditionalMotionCommands";

        public const string RoboTeam = "RoboTeam";
    }
}
