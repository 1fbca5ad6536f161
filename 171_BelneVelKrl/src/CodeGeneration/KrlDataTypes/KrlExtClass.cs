/*
 * Models a KRL external declaration as a type name plus an ordered list of parameters, each a
 * variable paired with an ExtEnum kind. Parameters given at construction are subscribed, so a
 * change to any of them sets HasChanged and raises this object's ValueChanged. Both GetNewInstance
 * overloads throw NotSupportedException, and Reset does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public class KrlExtClass : KrlComposedCustomTypeClass, IKrlExt
    {
        private readonly List<KrlExtParameter> parameters = new List<KrlExtParameter>(3);

        public KrlExtClass(string variableName)
            : base(variableName)
        {
            // An empty type name keeps TypeName.Equals in IsTypeOf from being called on null.
            // Constructors that take a type name overwrite it after filling the parameters.
            TypeName = string.Empty;
        }

        public KrlExtClass(string typeName, string variableName)
            : base(variableName)
        {
            TypeName = typeName;
        }

        public KrlExtClass(string variableName, params KrlExtParameter[] parameters)
            : this(string.Empty, variableName, parameters)
        {
        }

        public KrlExtClass(string typeName, string variableName, params KrlExtParameter[] parameters)
            : this(variableName)
        {
            FillExtInternals(parameters);
            TypeName = typeName;
        }

        public List<KrlExtParameter> Parameters
        {
            get { return parameters; }
        }

        public override void Reset()
        {
        }

        public override T GetNewInstance<T>(string variableName)
        {
            throw new NotSupportedException();
        }

        public override KrlComposedCustomTypeClass GetNewInstance(string variableName)
        {
            throw new NotSupportedException();
        }

        public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
        {
            if (otherVariable is KrlExtClass)
            {
                KrlExtClass otherExt = (KrlExtClass) otherVariable;

                if (!TypeName.Equals(otherExt.TypeName))
                {
                    return false;
                }

                if (otherExt.Parameters.Count != Parameters.Count)
                {
                    return false;
                }

                // The comparison is positional: at each index, the parameters' runtime variable
                // types and ExtEnum kinds must both match, while names and values are ignored. The
                // type-name check above is case-sensitive.
                for (int i = 0; i < Parameters.Count; i++)
                {
                    if (otherExt.Parameters[i].Parameter.GetType() != Parameters[i].Parameter.GetType() || otherExt.Parameters[i].ParameterType != Parameters[i].ParameterType)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        private void FillExtInternals(IEnumerable<KrlExtParameter> variables)
        {
            foreach (KrlExtParameter variable in variables)
            {
                // A parameter without a variable aborts construction with ArgumentNullException,
                // and the parameters before it have already been added and subscribed.
                if (variable.Parameter != null)
                {
                    Parameters.Add(variable);
                    variable.Parameter.ValueChanged += (sender, e) => { FireValueChanged(); };
                }
                else
                {
                    throw new ArgumentNullException(string.Format("A member of {0} is not valid!", Name));
                }
            }
        }

        protected override void FireValueChanged()
        {
            HasChanged = true;
            base.FireValueChanged();
        }
    }
}
