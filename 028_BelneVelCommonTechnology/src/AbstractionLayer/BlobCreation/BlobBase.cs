using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    /// <summary>
    /// Represents a single blob of a program
    /// </summary>
    public class BlobBase
    {
        /// <summary>
        /// Keys are unique; caching the same key twice throws ArgumentException.
        /// </summary>
        private readonly Dictionary<string, Statement> cachedStatements = new Dictionary<string, Statement>();

        /// <summary>
        /// The Statement that finishes this blob (Might be a fold end)
        /// </summary>
        public Statement BlobEndElement { get; set; }

        /// <summary>
        /// The Statement that starts this blob (Might be a fold start)
        /// </summary>
        public Statement BlobStartElement { get; set; }

        /// <summary>
        /// The Statement containing the main information of this blob (CIRC, LIN, PTP, SPLINE, SPL, etc.)
        /// </summary>
        public Statement DefiningStatement { get; set; }

        /// <summary>
        /// Enumerable of all Statements belonging to the movement fold of this Blob (Movement itself and fold statements)
        /// </summary>
        public IEnumerable<Statement> MovementFold => Statements.Where(s => Statements.IndexOf(s) >= Statements.IndexOf(this.BlobStartElement) && Statements.IndexOf(s) <= Statements.IndexOf(this.BlobEndElement));

        /// <summary>
        /// Enumerable of all Statements belonging to the parameters fold of this Blob
        /// </summary>
        public IEnumerable<Statement> ParametersFold => Statements.Where(s => Statements.IndexOf(s) >= Statements.IndexOf(this.ParametersFoldStart) && Statements.IndexOf(s) <= Statements.IndexOf(this.ParametersFoldEnd));

        /// <summary>
        /// The Statement that finishes the parameters fold
        /// </summary>
        public Statement ParametersFoldEnd { get; set; }

        /// <summary>
        /// The Statement that starts the parameters fold
        /// </summary>
        public Statement ParametersFoldStart { get; set; }

        /// <summary>
        /// List of all <see cref="Statement"/> objects belonging to this Blob
        /// </summary>
        public virtual List<Statement> Statements { get; set; }
        

        /// <summary>
        /// Gets a recently cached statement
        /// </summary>
        /// <typeparam name="T">The type of the Statement to get</typeparam>
        /// <param name="key">The key used to request the statement</param>
        /// <returns>The requested Statement</returns>
        public T GetCachedStatementByKey<T>(string key) where T : Statement
        {
            // A missing key throws StatementNotFoundException rather than returning null.
            if (!this.cachedStatements.ContainsKey(key))
            {
                throw new StatementNotFoundException($"The Statement with key {key} could not be found");
            }
            // An entry of the wrong type throws InvalidCastException.
            return (T) this.cachedStatements[key];
        }

        /// <summary>
        /// Caches a statement for future use
        /// </summary>
        /// <param name="key">The key which will be used to request the statement</param>
        /// <param name="statement">The Statement object to cache</param>
        public void CacheStatement(string key, Statement statement)
        {
            // Dictionary.Add throws on a duplicate key, so each key can be cached only once per
            // blob.
            this.cachedStatements.Add(key, statement);
        }

        /// <summary>
        /// Gets the index of the defining statement
        /// </summary>
        /// <returns></returns>
        public int GetIndexOfDefiningStatement()
        {
            // Returns -1 when the defining statement is not in Statements.
            return this.Statements.IndexOf(this.DefiningStatement);
        }

        /// <summary>
        /// Inserts a statement in the statements list at the specified index
        /// </summary>
        /// <param name="statement">The <see cref="Statement"/> to insert</param>
        /// <param name="index">The index to put the statement at</param>
        public void InsertStatementAtIndex(Statement statement, int index)
        {
            // Changes the shared program list, so indexes of all later statements move by one.
            this.Statements.Insert(index, statement);
        }

        /// <summary>
        /// Removes a statement from the statements list
        /// </summary>
        /// <param name="statement">The statement to remove</param>
        public void RemoveStatement(Statement statement)
        {
            this.Statements.Remove(statement);
        }

    }

    /// <summary>
    /// Thrown when a cache key was never stored on the blob.
    /// </summary>
    public class StatementNotFoundException : System.Exception
    {
        public StatementNotFoundException(string message) : base(message) { }
    }
}
