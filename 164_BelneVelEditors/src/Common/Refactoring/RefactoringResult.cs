namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Outcome of applying refactoring changes: successful unless it carries an error message.
    /// </summary>
    public class RefactoringResult
    {
        /// <summary>
        /// A result without an error.
        /// </summary>
        public static RefactoringResult Successful => new RefactoringResult();

        /// <summary>
        /// Why the changes could not be applied; null when they were.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// True when there is no error message.
        /// </summary>
        public bool Success => this.ErrorMessage == null;
    }
}
