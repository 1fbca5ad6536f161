/*
 * Holds a fixed snapshot of KRL statements, copied to an array at construction, and exposes the
 * first one as the primary statement.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.ExpertTechnologies
{
    public class KrlContext : IKrlContext
    {
        private readonly IKrlStatement[] allStatements;

        public KrlContext(IEnumerable<IKrlStatement> statements)
        {
            allStatements = statements.ToArray();
        }

        /// <summary>
        /// Null rather than an exception when the context was built from an empty sequence.
        /// </summary>
        public IKrlStatement PrimaryStatement => allStatements.Length == 0 ? null : allStatements[0];

        public IEnumerable<IKrlStatement> Statements => allStatements;

        public int StatementCount => allStatements.Length;
    }
}
