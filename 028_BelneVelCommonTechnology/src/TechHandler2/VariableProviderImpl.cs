/*
 * Adapts an IVariableProvider to the tech-handler interface, mostly by forwarding each call with a
 * path chosen here. Name-only overloads of the typed getters, the type lookup and SetVariable pass
 * a null path; the Local members pass the editor's FileName; GetVariable, IsVariableDeclared and
 * IsVariableInitialized by name first ask GetPathOfVariable and fall back to the editor's file
 * when no path comes back. Axis and position getters read the value as a string and parse it into
 * a new structure. The first constructor sets both the editor and variables; the second sets only
 * the editor.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    using System;
    using BelneVel.Common.ApplicationServices.CodeEdit;
    using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
    using BelneVel.Common.Technology.Krl;
    using BelneVel.Common.Technology.MovementBasics.Structures;
    using KrlVariableTypes = BelneVel.Common.Technology.Krl.KrlVariableTypes;

    /// <summary>
    /// Implementation for the variable provider.
    /// </summary>
    /// <seealso cref="IVariableProviderTechHandler2" />
    public class VariableProviderImpl : IVariableProviderTechHandler2
    {
        /// <summary>
        /// Provider for the variables.
        /// </summary>
        /// <remarks>
        /// This class is a simple wrapper for this datamember.
        /// </remarks>
        protected internal IVariableProvider variables;

        /// <summary>
        /// Code editor holds the references for local variables.
        /// </summary>
        private readonly ICodeEditor editor;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableProviderImpl"/> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="variables">The variables.</param>
        public VariableProviderImpl(ICodeEditor editor, IVariableProvider variables)
        {
            this.editor = editor;
            this.variables = variables;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableProviderImpl"/> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public VariableProviderImpl(ICodeEditor editor)
        {
            // variables stays null here, so every public member throws NullReferenceException
            // until the protected internal field is assigned.
            this.editor = editor;
        }

        /// <inheritdoc />
        public int NumberOfAnalogInputs
        {
            get { return this.variables.NumberOfAnalogInputs; }
        }

        /// <inheritdoc />
        public int NumberOfAnalogOutputs
        {
            get { return this.variables.NumberOfAnalogOutputs; }
        }

        /// <inheritdoc />
        public int NumberOfCounters
        {
            get { return this.variables.NumberOfCounters; }
        }

        /// <inheritdoc />
        public int NumberOfCyclicFlags
        {
            get { return this.variables.NumberOfCyclicFlags; }
        }

        /// <inheritdoc />
        public int NumberOfFlags
        {
            get { return this.variables.NumberOfFlags; }
        }

        /// <inheritdoc />
        public int NumberOfTimers
        {
            get { return this.variables.NumberOfTimers; }
        }

        /// <inheritdoc />
        public PositionJointStructure GetAxisVariable(string name)
        {
            // GetVariable resolves the path first, so the value is read from the variable's own
            // file or, when none is reported, the editor's file; a missing value gives null rather
            // than an empty structure.
            return ReadStructure(new PositionJointStructure(null, false), this.GetVariable<string>(name));
        }

        /// <inheritdoc />
        public PositionJointStructure GetLocalAxisVariable(string name)
        {
            // The local form skips the path lookup and reads from the editor's file only.
            return ReadStructure(new PositionJointStructure(null, false), this.GetLocalVariable<string>(name));
        }

        /// <inheritdoc />
        public PositionCartesianStructure GetPositionVariable(string name)
        {
            return ReadStructure(new PositionCartesianStructure(null, false), this.GetVariable<string>(name));
        }

        /// <inheritdoc />
        public PositionCartesianStructure GetLocalPositionVariable(string name)
        {
            return ReadStructure(new PositionCartesianStructure(null, false), this.GetLocalVariable<string>(name));
        }

        /// <summary>
        /// Fills the fresh structure passed in from the raw string, or returns null when there is
        /// no value; a new structure per call means callers never share one instance.
        /// </summary>
        private static T ReadStructure<T>(T structure, string value)
            where T : GenericStructure
        {
            if (value == null)
            {
                return null;
            }

            structure.InitFromString(value);
            return structure;
        }

        /// <inheritdoc />
        public bool GetBoolVariable(string name)
        {
            // A null path is passed through, with no path lookup as GetVariable(name) does.
            return this.variables.GetBoolVariable(null, name);
        }

        /// <inheritdoc />
        public bool GetBoolVariable(string path, string name)
        {
            return this.variables.GetBoolVariable(path, name);
        }

        /// <inheritdoc />
        public double GetDoubleVariable(string name)
        {
            return this.variables.GetDoubleVariable(null, name);
        }

        /// <inheritdoc />
        public double GetDoubleVariable(string path, string name)
        {
            return this.variables.GetDoubleVariable(path, name);
        }

        /// <inheritdoc />
        public int GetIntVariable(string name)
        {
            return this.variables.GetIntVariable(null, name);
        }

        /// <inheritdoc />
        public int GetIntVariable(string path, string name)
        {
            return this.variables.GetIntVariable(path, name);
        }

        public bool GetLocalBoolVariable(string name)
        {
            // Local getters read the variable in the editor's file by passing its FileName as
            // path.
            return this.variables.GetBoolVariable(this.editor.FileName, name);
        }

        public double GetLocalDoubleVariable(string name)
        {
            return this.variables.GetDoubleVariable(this.editor.FileName, name);
        }

        public int GetLocalIntVariable(string name)
        {
            return this.variables.GetIntVariable(this.editor.FileName, name);
        }

        /// <inheritdoc />
        public T GetLocalVariable<T>(string name)
            where T : class
        {
            return this.variables.GetVariable<T>(this.editor.FileName, name);
        }

        /// <inheritdoc />
        public string GetPathOfVariable(string name)
        {
            string path = this.variables.GetPathOfVariable(name);

            // Surrounding whitespace is removed; a null path stays null, which the by-name lookups
            // treat like empty.
            return path?.Trim();
        }

        /// <inheritdoc />
        public KrlVariableTypes GetTypeOfVariable(string name)
        {
            // The provider's result is converted to Krl's KrlVariableTypes by numeric value, so
            // both sets of values must line up.
            return (KrlVariableTypes)this.variables.GetTypeOfVariable(null, name);
        }

        /// <inheritdoc />
        public KrlVariableTypes GetTypeOfVariable(string path, string name)
        {
            return (KrlVariableTypes)this.variables.GetTypeOfVariable(path, name);
        }

        /// <inheritdoc />
        public T GetVariable<T>(string name)
            where T : class
        {
            string path = this.GetPathOfVariable(name);

            // Example: a reported path of "  " trims to "", so the editor's FileName is used; a
            // null path is handled the same way.
            string filePath = string.IsNullOrEmpty(path) ? this.editor.FileName : path;

            return this.variables.GetVariable<T>(filePath, name);
        }

        /// <inheritdoc />
        public T GetVariable<T>(string path, string name)
            where T : class
        {
            return this.variables.GetVariable<T>(path, name);
        }

        /// <inheritdoc />
        public bool IsLocalVariableDeclared(string name)
        {
            // No path lookup here; the editor's file is queried directly.
            return this.variables.IsVariableDeclared(this.editor.FileName, name);
        }

        /// <inheritdoc />
        public bool IsLocalVariableInitialized(string name)
        {
            return this.variables.IsVariableInitialized(this.editor.FileName, name);
        }

        /// <inheritdoc />
        public bool IsVariableDeclared(string name)
        {
            string path = this.GetPathOfVariable(name);

            string filePath = string.IsNullOrEmpty(path) ? this.editor.FileName : path;

            return this.variables.IsVariableDeclared(filePath, name);
        }

        /// <inheritdoc />
        public bool IsVariableDeclared(string path, string name)
        {
            return this.variables.IsVariableDeclared(path, name);
        }

        /// <inheritdoc />
        public bool IsVariableInitialized(string name)
        {
            string path = this.GetPathOfVariable(name);

            string filePath = string.IsNullOrEmpty(path) ? this.editor.FileName : path;

            return this.variables.IsVariableInitialized(filePath, name);
        }

        /// <inheritdoc />
        public bool IsVariableInitialized(string path, string name)
        {
            return this.variables.IsVariableInitialized(path, name);
        }

        /// <inheritdoc />
        public void SetLocalVariable(string name, object value)
        {
            // Writes into the editor's file, matching GetLocalVariable.
            this.variables.SetVariable(this.editor.FileName, name, value);
        }

        /// <inheritdoc />
        public void SetVariable(string name, object value)
        {
            // Passes a null path instead of resolving one as GetVariable(name) does, so writing
            // and reading by name can use different paths.
            this.variables.SetVariable(null, name, value);
        }

        /// <inheritdoc />
        public void SetVariable(string path, string name, object value)
        {
            this.variables.SetVariable(path, name, value);
        }
    }
}
