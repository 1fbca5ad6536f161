/*
 * KRL BOOL variable with default false. The static Type instance serves as a shared type template,
 * and IsTypeOf accepts any KrlBooleanClass, including subclasses.
 */
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public class KrlBooleanClass : KrlBaseTypeVariableClass<bool>, IKrlBoolean
    {
        private static KrlBooleanClass type = new KrlBooleanClass();

        public KrlBooleanClass()
        {
            DefaultValue = false;
            TypeName = "BOOL";
        }

        public KrlBooleanClass(string name) : base(name)
        {
            DefaultValue = false;
            TypeName = "BOOL";
        }

        public KrlBooleanClass(string name, bool value) : this(name)
        {
            Value = value;
        }

        public static KrlBooleanClass Type
        {
            get { return type; }
        }

        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
            var otherStruct = otherVariable as KrlBooleanClass;
            return otherStruct != null;
        }

        protected override bool HasChanged(bool newValue)
        {
            // Value still returns the default false before the first assignment. Assigning false
            // to a fresh variable therefore raises no event, although IsValueSet becomes true.
            return !(newValue == Value);
        }
    }
}
