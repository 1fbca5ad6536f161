namespace BelneVel.Common.Technology.MovementBasics.CodeGeneration
{
    /// <summary>
    /// Basis class to inject the change for the generated krl code,
    /// is used in <see cref="CodeGenerationHandler"/>
    /// </summary>
    public abstract class CodeGeneratorBase
    {
#region Properties

        protected internal abstract int Priority { get; }

#endregion Properties

#region Methods

        /// <summary>
        /// override this method to change the current code
        /// </summary>
        /// <param name="code">the actual code</param>
        /// <returns>new code</returns>
        protected internal abstract string ChangeCode(string code);

#endregion Methods
    }
}
