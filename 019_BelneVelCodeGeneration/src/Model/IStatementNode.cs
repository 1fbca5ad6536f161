using JetBrains.Annotations;

namespace BelneVel.CodeGeneration.Model
{
    /// <summary>
    /// Statements at root level, some of them stored under a key. A missing key makes
    /// GetStatementForKey return null, and the insert methods report with their result whether the
    /// statement was inserted.
    /// </summary>
    public interface IStatementNode
    {
        /// <summary>
        /// Gets the number of statements at the root node level
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Adds a Statement to the root node
        /// </summary>
        /// <param name="statement">The statement to add</param>
        void Add([NotNull] object statement);

        /// <summary>
        /// Checks if there is a statement for a given statement key
        /// </summary>
        /// <param name="serachKey">The key of the statement</param>
        /// <returns>true if found else false</returns>
        [Pure]
        bool ExistsStatementFor(object serachKey);

        /// <summary>
        /// Adds a statement with a key
        /// </summary>
        /// <param name="statement">The statement to add</param>
        /// <param name="key">The key for the statement to add</param>
        void AddWithKey([NotNull] object statement, [NotNull] object key);

        /// <summary>
        /// Gets a statement for a given key
        /// </summary>
        /// <typeparam name="T">The type of the statement</typeparam>
        /// <param name="key">The key to get the statement for</param>
        /// <returns>The requested statement, null if key not found</returns>
        [CanBeNull]
        T GetStatementForKey<T>([NotNull] object key) where T : class;

        /// <summary>
        /// Inserts a new statement behind a statement with a given key
        /// </summary>
        /// <param name="searchKey">Key of statement to search for</param>
        /// <param name="statementToInsert">Statement which will be inserted</param>
        /// <returns>Returns <c>true</c> if statement will inserted; otherwise returns <c>false</c></returns>
        bool InsertAfter([NotNull] object searchKey, [NotNull] object statementToInsert);

        /// <summary>
        /// Inserts a new statement in front a statement with a givenkey
        /// </summary>
        /// <param name="searchKey">Key of statement to search for</param>
        /// <param name="statementToInsert">Statement which will be inserted</param>
        /// <returns>Returns <c>true</c> if statement will inserted; otherwise returns <c>false</c></returns>
        bool InsertBefore([NotNull] object searchKey, [NotNull] object statementToInsert);
    }
}
