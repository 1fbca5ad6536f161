/*
 * Holds the shared CompletionScope instances that the KRL providers compare against. For example,
 * the dat file provider only answers for InDeclarationList.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    using Common.CodeCompletion;

    public class Scopes
    {
        #region Public Properties

        public static CompletionScope FileRoot { get; } = new CompletionScope("FileRoot");

        public static CompletionScope FunctionSignature { get; } = new CompletionScope("FunctionSignature");

        public static CompletionScope InDeclarationList { get; } = new CompletionScope("InDeclarationList");

        public static CompletionScope InFunction { get; } = new CompletionScope("InFunction");

        #endregion
    }
}
