/*
 * Common base for KRL variables, holding the name, type name, scope, module path, parent and the
 * ValueChanged event. Derived classes override FireValueChanged to set HasChanged or hold back
 * notifications while editing, then call this version, which raises ValueChanged with the variable
 * as sender.
 */
using System;

#pragma warning disable 1591
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public abstract class KrlVariableBaseClass : IKrlVariable
    {
        public event EventHandler ValueChanged;
        /// <summary>
        /// Defaults to empty, which KrlStructClass rejects as a member name.
        /// </summary>
        private string name = string.Empty;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool VariableChanged { get; set; }

        public string TypeName { get; set; }

        public KrlVariableScope Scope { get; set; }

        public string ModulePath { get; set; }

        public IKrlVariable Parent { get; set; }

        protected KrlVariableBaseClass()
        {
            VariableChanged = false;
        }

        protected KrlVariableBaseClass(string name)
        {
            Name = name;
        }

        protected virtual void FireValueChanged()
        {
            EventHandler handler = ValueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public abstract bool IsTypeOf(KrlVariableBaseClass otherVariable);
        public abstract void Reset();
    }
}
#pragma warning restore 1591
