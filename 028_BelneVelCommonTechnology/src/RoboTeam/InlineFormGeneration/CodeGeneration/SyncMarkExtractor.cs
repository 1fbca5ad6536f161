namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration
{
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration.SyncCommand;
    using BelneVel.Krl;

    /// <summary>
    ///     Helper class for retrieving a sync mark of a movement.
    /// </summary>
    public static class SyncMarkExtractor
    {
        /// <summary>
        ///     Gets the sync mark of a movement.
        /// </summary>
        /// <param name="parametersFold">Where to look for the sync mark.</param>
        /// <param name="configuration">The configuration containing the information where to find the sync mark.</param>
        /// <returns>The sync mark.</returns>
        public static string GetSyncMark(IEnumerable<Statement> parametersFold, SyncConfiguration configuration)
        {
            // LocalUpdate always keeps the configured mark. ParentUpdate prefers a mark already
            // written in the parameters fold and uses the configured one only as a fallback. Any
            // other value throws.
            switch (configuration.CommandType)
            {
                case CommandType.LocalUpdate:
                {
                    return configuration.SyncMark;
                }

                case CommandType.ParentUpdate:
                {
                    string syncMark = ExtractSyncMark(parametersFold);
                    // An empty label such as "Params SyncLabel=" matches the regex but yields an
                    // empty string, so the configured mark is used instead.
                    if (!string.IsNullOrEmpty(syncMark))
                    {
                        return syncMark;
                    }

                    return configuration.SyncMark;
                }

                default:
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        ///     Extracts the sync mark.
        /// </summary>
        /// <param name="parametersFold">The parameters fold.</param>
        /// <returns>The sync mark.</returns>
        private static string ExtractSyncMark(IEnumerable<Statement> parametersFold)
        {
            // Only the first matching statement is used, and within it only the first match. Later
            // labels are ignored.
            foreach (Statement parameter in parametersFold.Where(statement => RegexRepository.SyncMarkParameterExtractor.IsMatch(statement.ToKrl())))
            {
                return RegexRepository.SyncMarkParameterExtractor.Matches(parameter.ToKrl())[0].Groups[RegexRepository.SyncMarkGroup].Value;
            }

            // An empty result tells the caller that no mark was found.
            return string.Empty;
        }
    }
}
