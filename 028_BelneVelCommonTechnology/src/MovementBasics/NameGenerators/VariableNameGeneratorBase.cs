/*
 * Abstract producer of a single variable name, looked up by id through VariableNameGenerator's
 * indexer.
 */
namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    public abstract class VariableNameGeneratorBase
    {
        #region Methods

        public abstract string GetVariableName();
#endregion Methods
    }
}
