/*
 * Passes each variable read, write and declaration check straight to the implementation given to
 * the constructor, with no caching or conversion of its own. Plain names, path-qualified names and
 * local names reach separate implementation methods. Every member is virtual, so tests can
 * override single calls.
 */
using BelneVel.Common.Technology.Krl;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Wrapper inline form providers use to read and write KRL variables.
    /// </summary>
    public partial class VariableProvider
    {
        /// <summary>
        /// Never reassigned after construction; if null was passed in, every call fails with
        /// NullReferenceException.
        /// </summary>
        private readonly IVariableProviderTechHandler2 implementation;

        public VariableProvider(IVariableProviderTechHandler2 variables)
        {
            this.implementation = variables;
        }

        public virtual bool GetBoolVariable(string name) => this.implementation.GetBoolVariable(name);

        /// <summary>
        /// The path overloads hand the path and the name to the implementation separately; how the
        /// two are combined is up to it.
        /// </summary>
        public virtual bool GetBoolVariable(string path, string name) => this.implementation.GetBoolVariable(path, name);

        public virtual double GetDoubleVariable(string name) => this.implementation.GetDoubleVariable(name);

        public virtual double GetDoubleVariable(string path, string name) => this.implementation.GetDoubleVariable(path, name);

        public virtual int GetIntVariable(string name) => this.implementation.GetIntVariable(name);

        public virtual int GetIntVariable(string path, string name) => this.implementation.GetIntVariable(path, name);

        /// <summary>
        /// Generic reads are limited to class types; numeric and boolean values have their own
        /// typed getters, such as GetDoubleVariable and GetIntVariable.
        /// </summary>
        public virtual T GetLocalVariable<T>(string name) where T : class => this.implementation.GetLocalVariable<T>(name);

        public virtual double GetLocalDoubleVariable(string name) => this.implementation.GetLocalDoubleVariable(name);

        public virtual int GetLocalIntVariable(string name) => this.implementation.GetLocalIntVariable(name);

        public virtual string GetPathOfVariable(string name) => this.implementation.GetPathOfVariable(name);

        public virtual KrlVariableTypes GetTypeOfVariable(string name) => this.implementation.GetTypeOfVariable(name);

        public virtual T GetVariable<T>(string name) where T : class => this.implementation.GetVariable<T>(name);

        public virtual T GetVariable<T>(string path, string name) where T : class => this.implementation.GetVariable<T>(path, name);

        public virtual bool IsLocalVariableDeclared(string name) => this.implementation.IsLocalVariableDeclared(name);

        /// <summary>
        /// Declared and initialized are separate checks, so a caller can tell a declared but unset
        /// variable from one that does not exist.
        /// </summary>
        public virtual bool IsLocalVariableInitialized(string name) => this.implementation.IsLocalVariableInitialized(name);

        public virtual bool IsVariableDeclared(string name) => this.implementation.IsVariableDeclared(name);

        public virtual bool IsVariableInitialized(string name) => this.implementation.IsVariableInitialized(name);

        public virtual bool IsVariableInitialized(string path, string name) => this.implementation.IsVariableInitialized(path, name);

        /// <summary>
        /// Writes take the value as object, so any conversion to the KRL type is left to the
        /// implementation.
        /// </summary>
        public virtual void SetLocalVariable(string name, object value) => this.implementation.SetLocalVariable(name, value);

        public virtual void SetVariable(string name, object value) => this.implementation.SetVariable(name, value);

        public virtual void SetVariable(string path, string name, object value) => this.implementation.SetVariable(path, name, value);
    }
}
