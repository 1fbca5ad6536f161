/*
 * Forwards variable lookups from IVariableProvider to a TechHandler2 VariableProvider with one
 * call per method and no caching or conversion. Global and local variables are checked and read
 * through separate methods.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class VariableProviderWrapper : IVariableProvider
    {
        private readonly VariableProvider internalVariableProvider;
        
        public VariableProviderWrapper(VariableProvider internalVariableProvider)
        {
            this.internalVariableProvider = internalVariableProvider;
        }
        public bool GetBoolVariable(string name)
        {
            return internalVariableProvider.GetBoolVariable(name);
        }

        public T GetVariable<T>(string name) where T : class
        {
            return this.internalVariableProvider.GetVariable<T>(name);
        }

        public T GetLocalVariable<T>(string name) where T : class
        {
            return this.internalVariableProvider.GetLocalVariable<T>(name);
        }

        /// <summary>
        /// Checks only whether a local variable is declared, through IsLocalVariableDeclared; its
        /// value is read with GetLocalVariable.
        /// </summary>
        public bool LocalVariableExsists(string name)
        {
            return this.internalVariableProvider.IsLocalVariableDeclared(name);
        }

        public bool VariableExists(string name)
        {
            return this.internalVariableProvider.IsVariableDeclared(name);
        }
    }
}
