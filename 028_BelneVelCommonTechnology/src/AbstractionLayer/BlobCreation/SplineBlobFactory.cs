/*
 * Builds SplineBlockBlob objects from the statement list of a spline block. The shared base finds
 * the Spline statement, takes the parameters fold and copies the spline's entries into a separate
 * list. SplineBlobFactory then passes those entries to an injected IBlobFactory and keeps each
 * movement fold found as a child MovementBlob, while SplineBlobWithoutChildrenFactory returns the
 * block without children.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public class SplineBlobFactory : SplineBlobFactoryBase, IBlobFactory
    {
        private readonly IBlobFactory movementBlobFactory;

        public SplineBlobFactory(IBlobFactory movementBlobFactory)
        {
            this.movementBlobFactory = movementBlobFactory;
        }

        public BlobBase GetBlob(List<Statement> statements, int startIndex = 0)
        {
            var result = GetSplineBlob(statements, startIndex);
            this.GetChildBlobs(result);
            return result;
        }

        private void GetChildBlobs(SplineBlockBlob result)
        {
            // Scanning begins at the second entry; each index is tried as a blob start, and the
            // movement factory returns null wherever no fold starts.
            for (var i = 1; i < result.SplineEntries.Count; i++)
            {
                // The cast requires the injected factory to return a MovementBlob or null;
                // children use SplineEntries as their Statements.
                var childBlob = (MovementBlob) this.movementBlobFactory.GetBlob(result.SplineEntries, i);
                if (childBlob != null)
                {
                    result.Movements.Add(childBlob);
                    // The loop resumes after the child; e.g. a child spanning entries 3 to 7 sets
                    // i to 7, so the next attempt is at 8.
                    i = result.SplineEntries.IndexOf(childBlob.BlobEndElement);
                }
            }
        }
    }

    public abstract class SplineBlobFactoryBase
    {
        protected SplineBlockBlob GetSplineBlob(List<Statement> statements, int startIndex = 0)
        {
            // The list must contain a parameters fold; with none the list is empty and indexing
            // its first element below throws.
            var parametersFold = ParametersFoldParser.GetParametersFold(statements);
            var spline = statements.FirstOrDefault(s => s is Spline) as Spline;

            if (spline == null)
            {
                throw new System.InvalidOperationException("Spline must not be null");
            }

            // BlobStartElement is the statement at startIndex, and BlobEndElement is always the
            // last statement in the list. SplineEntries is a new list, so edits to it reach the
            // spline only when SplineBlockBlob.Statements writes them back.
            return new SplineBlockBlob()
            {
                BlobStartElement = statements[startIndex],
                BlobEndElement = statements[statements.Count-1],
                DefiningStatement = spline,
                ParametersFoldStart = parametersFold[0],
                ParametersFoldEnd = parametersFold[parametersFold.Count - 1],
                Statements = statements,
                Movements = new List<MovementBlob>(),
                SplineEntries = new List<Statement>(spline.Entries.ConvertAll(s => (Statement) s))
            };
        }
    }

    public class SplineBlobWithoutChildrenFactory : SplineBlobFactoryBase, IBlobFactory
    {
        public BlobBase GetBlob(List<Statement> statements, int startIndex = 0)
        {
            return this.GetSplineBlob(statements, startIndex);
        }
    }
}
