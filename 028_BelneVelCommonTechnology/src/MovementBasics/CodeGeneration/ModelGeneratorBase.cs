/*
 * Abstract step of the model stage in CodeGenerationHandler. A lower Priority runs earlier, and
 * ChangeModel receives the previous step's statement list and returns the list for the next step.
 */
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.MovementBasics.CodeGeneration
{
    public abstract class ModelGeneratorBase
    {
        #region Properties

        protected internal abstract int Priority { get; }

        #endregion Properties

        #region Methods

        protected internal abstract StatementList ChangeModel(StatementList statementList);

        #endregion Methods
    }
}
