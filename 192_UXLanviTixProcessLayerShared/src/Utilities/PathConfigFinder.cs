/*
 * Chooses one robot configuration for every position statement in a set of statements and applies
 * it. SetAllowedInitialConfigValuesFromController fills the candidate list with the controller's
 * configurations, placing the current one first. ApplyBestConfig flattens nested scopes into
 * position statements and tries each candidate in order through PositionConfigFinder. It keeps the
 * highest score, stops once a candidate is valid on every result, then applies the chosen
 * configuration.
 */
using System.Collections.Generic;

using TelveVo.Create3D;

using System.Linq;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    public class PathConfigFinder : IPathConfigFinder
    {
        public void ApplyBestConfig(IEnumerable<IStatement> statements)
        {
            // With no candidate list set, nothing is searched or changed.
            if (statements == null || AllowedInitialConfigValues == null)
                return;

            var positionStatements = new List<IPositionStatement>();

            foreach(var statement in statements)
            {
                AddPositionStatementsToList(statement, positionStatements);
            }

            // Starting at -1 lets the first candidate with a score of zero or more win. If no
            // score exceeds -1, bestConfig stays null and nothing is applied.
            int bestScore = -1;
            string bestConfig = null;

            foreach (var config in AllowedInitialConfigValues)
            {
                int score;
                // Valid on every frame, help and custom points included, not just one per statement.
                bool fitsAll = PositionConfigFinder.TryConfigOnPositions(positionStatements, config, out score)
                    .All(result => result.Item2 == PositionStatus.Valid);

                // The strict comparison keeps the earlier candidate on a tie, which favours the
                // current configuration placed first.
                if (score > bestScore)
                {
                    bestScore = score;
                    bestConfig = config;
                }

                // The loop stops at the first fully valid candidate, but the applied value is
                // still the highest-scoring one seen so far, which may be an earlier candidate.
                if (fitsAll)
                    break;
            }

            if(bestConfig != null)
                PositionConfigFinder.ApplyConfigOnPositions(positionStatements, bestConfig);
        }

        public void SetAllowedInitialConfigValuesFromController(IRobotController controller)
        {
            if (controller != null)
            {
                var configurations = new List<string>();
                configurations.AddRange(controller.Configurations);

                var initialConfigurations = new List<string>();

                var currentConfig = controller.CurrentConfiguration;

                // For example, with configurations A, B, C and current index 1, the list becomes
                // B, A, C. An out-of-range index leaves the order unchanged.
                if(currentConfig >= 0 && currentConfig < configurations.Count)
                {
                    var currentConfiguration = configurations.ElementAt(currentConfig);
                    initialConfigurations.Add(currentConfiguration);
                    configurations.RemoveAt(currentConfig);
                }
                initialConfigurations.AddRange(configurations);

                AllowedInitialConfigValues = initialConfigurations;
            }
        }

        public void ApplyBestConfig(IStatement statement)
        {
            var list = new List<IStatement>();
            list.Add(statement);
            ApplyBestConfig(list);
        }

        public IEnumerable<string> AllowedInitialConfigValues { get; set; }

        /// <summary>
        /// Walks depth first. Statements that fail the validity check are skipped along with their
        /// children, and scopes contribute only their nested position statements.
        /// </summary>
        private void AddPositionStatementsToList(IStatement statement, List<IPositionStatement> list)
        {
            if (Utils.IsNotNullAndIsValid(statement) == false)
                return;

            var scope = statement as IStatementScope;
            if(scope != null)
            {
                foreach(var childStatement in scope.Statements)
                {
                    AddPositionStatementsToList(childStatement, list);
                }
            }
            else
            {
                var positionStatement = statement as IPositionStatement;
                if (positionStatement != null)
                    list.Add(positionStatement);
            }
        }

        public IPositionConfigFinder PositionConfigFinder { get; set; } = new PositionConfigFinder();
    }
}
