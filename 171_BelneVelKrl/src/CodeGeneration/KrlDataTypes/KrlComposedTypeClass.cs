/*
 * Base for composed KRL variables that can batch value-change notifications. Between
 * BeginEditingValues and EndEditingValues, FireValueChanged is held back. It reaches subscribers
 * only when HasChanged is set, which derived classes do, and then clears it, so EndEditingValues
 * raises at most one event and none if nothing changed.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public abstract class KrlComposedTypeClass : KrlVariableBaseClass, IKrlComposedType
    {
        protected KrlComposedTypeClass(string variableName)
            : base(variableName)
        {
        }

        protected KrlComposedTypeClass()
            : base()
        {
        }

        protected bool EditingValues { get; set; }
        protected bool HasChanged { get; set; }

        public void BeginEditingValues()
        {
            EditingValues = true;
        }

        public void EndEditingValues()
        {
            EditingValues = false;
            FireValueChanged();
        }

        protected override void FireValueChanged()
        {
            if (HasChanged)
            {
                if (!EditingValues)
                {
                    HasChanged = false;
                    base.FireValueChanged();
                }
            }
        }
    }
}
