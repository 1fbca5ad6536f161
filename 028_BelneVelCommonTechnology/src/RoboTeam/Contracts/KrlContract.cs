/*
 * Fold header strings for the parameter folds, plus a marker string for the end of the RoboTeam
 * fold.
 */
namespace BelneVel.Common.Technology.RoboTeam.Contracts
{
    public static class KrlContract
    {
        public const string HiddenParametersFold = "Parameters ;%{h}";
        public const string RoboTeamParametersFold = "Parameters RoboTeam ;%{h}";
        public const string RoboTeamParametersFoldEnd = "RoboTeamParametersFoldEnd";
    }
}
