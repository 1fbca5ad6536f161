/*
 * Base class for KRL variables that wrap a single primitive value, where T must be int, double,
 * char, string, bool or uint. Value returns DefaultValue until something is assigned; from then on
 * IsValueSet stays true until Reset. Derived classes supply HasChanged. The Value setter calls it
 * before storing the new value, so it compares against the old one, and ValueChanged is raised
 * only when it reports a change. SetValue accepts any object, converts it with Convert.ChangeType
 * and ignores null.
 */
using System;
using System.Diagnostics;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    /// <summary>
    /// Supports nullable Base-Types structure variables
    /// </summary>
    /// <typeparam name="T">Generic Base-Type Variable</typeparam>
    [DebuggerDisplay("{TypeName} {Name} = {Value}")]
    public abstract class KrlBaseTypeVariableClass<T> : KrlVariableBaseClass, IKrlBaseTypeVariable<T>, IKrlBaseType where T : IConvertible
    {
        protected T value;
        private T defaultValue;

        public KrlBaseTypeVariableClass() :this(String.Empty)
        { }

        protected KrlBaseTypeVariableClass(string name) : base(name)
        {
            var originalType = typeof(T);
            // The type is checked at run time on every construction, so a type such as long
            // compiles but throws here.
            if (originalType != typeof(int)
                && originalType != typeof(double)
                && originalType != typeof(char)
                && originalType != typeof(string)
                && originalType != typeof(bool)
                && originalType != typeof(uint))
            {
                throw new TypeInitializationException("KrlBaseTypeVariableClass<T>",
                    new InvalidOperationException("Type not supported (Supported types are: int, double, char, string, bool, uint)"));
            }
        }

        /// <summary>
        /// Get or set the current value of this BaseType-Variable
        /// </summary>
        public T Value
        {
            // Until the first assignment this returns DefaultValue rather than the backing field.
            get { return IsValueSet ? value : DefaultValue; }
            set
           {
                IsValueSet = true;
                // HasChanged has to run before the field is overwritten, because derived checks
                // read the current Value.
                var valueChanged = HasChanged(value);
                this.value = value;
                if (valueChanged)
                {
                    FireValueChanged();
                }
            }
        }

        /// <summary>
        /// Set or get the default value of this BaseType-Variable
        /// </summary>
        public T DefaultValue
        {
            get { return defaultValue; }
            protected set { defaultValue = value; }
        }

        protected bool IsValueSet { get; private set; }

        protected abstract bool HasChanged(T newValue);

        public void SetValue(object newValue)
        {
            if (newValue == null)
            {
                return;
            }
            // Convert.ChangeType throws for input it cannot convert, for example "abc" when T is
            // int.
            Value = (T)Convert.ChangeType(newValue, typeof(T));
        }

        public object GetValue()
        {
            return Value;
        }

        public override void Reset()
        {
            // Reset raises no ValueChanged. Afterwards Value reads DefaultValue again and
            // IsValueSet is false.
            value = DefaultValue;
            IsValueSet = false;
        }
    }
}
