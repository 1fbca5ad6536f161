/*
 * Model generator with Priority 10. It lets the movement's behaviour, then the movement itself,
 * rewrite the statement list, and then raises the OnKrlModelCreated injection event with the
 * resulting list.
 */
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.MovementBasics.CodeGeneration
{
    class CompatibilityModelGenerator : ModelGeneratorBase
    {
        #region Fields

        private readonly MovementBase movementBase;

        #endregion Fields

        #region Constructors

        public CompatibilityModelGenerator(MovementBase movementBase)
        {
            this.movementBase = movementBase;
        }

        #endregion Constructors

        #region Properties

        protected internal override int Priority => 10;

        #endregion Properties

        #region Methods

        protected internal override StatementList ChangeModel(StatementList statementList)
        {
            // The behaviour runs first, so the movement sees what the behaviour produced and can
            // override it.
            statementList = this.movementBase.MovementBehaviour.OnGenerateKrlModel(statementList);
            statementList = this.movementBase.OnGenerateKrlModel(statementList);

            // Fresh common parameters are built per call, and the statement list is added to them
            // under the KrlModel key.
            InjectionParameters injectionParams = this.movementBase.GetCommonInjectionParameters();
            injectionParams.Add(InjectionData.KrlModel, statementList);
            // The event is raised after both rewrites, so subscribers get this generator's final
            // list. The return value of Raise is not used, and the list returned below is the one
            // passed in.
            this.movementBase.Injection.Raise(nameof(MovementBase), InjectionMethods.OnKrlModelCreated, injectionParams);

            return statementList;
        }

        #endregion Methods
    }
}
