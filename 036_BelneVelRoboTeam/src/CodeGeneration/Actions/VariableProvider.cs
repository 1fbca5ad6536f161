/*
 * Wraps one loaded .dat module model: the SetPrimitive overloads forward a bool, int, double or
 * string straight to the module's SetVariable. Module exposes the wrapper itself, so
 * LinkFramesAction, CoopKrcGenerationAction and ConfigDatFrames can read and change structured
 * variables that these overloads cannot set.
 */
using BelneVel.Krl.CodeGeneration;

namespace BelneVel.RoboTeam.CodeGeneration.Actions
{
    /// <summary>
    /// Sets the variables of one loaded .dat file model.
    /// </summary>
    public class VariableProvider : IVariableProvider
    {
        private readonly KrlModuleModelWrapper module;

        public VariableProvider(KrlModuleModelWrapper module)
        {
            this.module = module;
        }

        public KrlModuleModelWrapper Module
        {
            get { return module; }
        }

        public void SetPrimitive(string variableName, bool value)
        {
            module.SetVariable(variableName, value);
        }

        public void SetPrimitive(string variableName, int value)
        {
            module.SetVariable(variableName, value);
        }

        public void SetPrimitive(string variableName, double value)
        {
            module.SetVariable(variableName, value);
        }

        public void SetPrimitive(string variableName, string value)
        {
            module.SetVariable(variableName, value);
        }
    }
}
