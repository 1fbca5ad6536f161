/*
 * Code generator with Priority 10 that swaps the whole incoming text for the movement's
 * BuildKrlForSrc result. If that result is null, the code passes through unchanged.
 */
namespace BelneVel.Common.Technology.MovementBasics.CodeGeneration
{
    class CompatibilityCodeGenerator : CodeGeneratorBase
    {
        #region Fields

        private readonly MovementBase movementBase;

        #endregion Fields

        #region Constructors

        public CompatibilityCodeGenerator(MovementBase movementBase)
        {
            this.movementBase = movementBase;
        }

        #endregion Constructors

        #region Properties

        protected internal override int Priority => 10;

        #endregion Properties

        #region Methods

        protected internal override string ChangeCode(string code)
        {
            // The text replaces the code instead of editing it. Output from code generators with a
            // lower Priority, which run earlier, is therefore discarded whenever this is not null.
            string compatibilityKrlCode = this.movementBase.BuildKrlForSrc();
            if (compatibilityKrlCode != null)
            {
                code = compatibilityKrlCode;
            }

            return code;
        }

        #endregion Methods
    }
}
