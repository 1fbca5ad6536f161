/*
 * Base for frame-like predefined types that take all their values as one flat double array.
 * SetValues sets EditingValues around SetInternalValues and then raises a single ValueChanged.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public abstract class KrlPredefinedMovementTypeClass : KrlPredefinedTypesClass, IKrlPredefinedMovementType
    {
        protected KrlPredefinedMovementTypeClass(string variableName) : base(variableName) { }

        public void SetValues(params double[] values)
        {
            EditingValues = true;
            SetInternalValues(values);
            EditingValues = false;

            FireValueChanged();
        }

        protected abstract void SetInternalValues(double[] values);
    }
}
