using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Analysers
{
    using Krl2.ControlFlow;


    /// <summary>
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{scopeName} Count {variables.Count}")]
    internal class VariableScope : IVariableResolver
    {
        #region Constants and Fields

        private readonly VariableScope parentScope;

        /// <summary>
        /// </summary>
        private readonly string scopeName;

        #endregion Constants and Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableScope" /> class as a root scope, without a parent scope.
        /// </summary>
        /// <param name="scopeName">The name of the scope.</param>
        public VariableScope(string scopeName)
            : this(null, scopeName)
        {
        }

        #endregion Constructors

        #region Constants and Fields

        /// <summary>
        /// Contains all variables of this scope, defines case insensitive comparisons of variable names.
        /// </summary>
        private readonly Dictionary<string, Variable> variables = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);

        #endregion Constants and Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableScope" /> class with the given scope name.
        /// </summary>
        /// <param name="scopeName">The name of the scope.</param>
        private VariableScope(VariableScope parentScope, string scopeName)
        {
            // A null parent means this is a root scope.
            this.scopeName = scopeName ?? throw new ArgumentNullException(nameof(scopeName));
            this.parentScope = parentScope;

            // Each scope has its own evaluator that resolves names through this scope.
            this.Evaluator = new ExpressionEvaluator(this);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the expression evaluator specific to this instance.
        /// </summary>
        public IExpressionEvaluator Evaluator { get; }

        #endregion Properties

        #region Public Methods and Operators

        /// <summary>
        /// Resolves the value of a variable with the given name if it is known.
        /// </summary>
        /// <param name="variableName">The name of the variable to resolve.</param>
        /// <returns>The inner value of the variable if the value is available.</returns>
        public ResolvedResult Resolve(string variableName)
        {
            Variable var;
            // Lookup may clone the variable from an outer scope into this one as a side effect.
            if (this.TryGetOrCreateVariable(variableName, out var))
            {
                if (var.ValueConfirmedOrAssumed)
                    return new ResolvedResult(var.Value);

                int val;
                // A range narrowed to a single value resolves to that value even when the state is
                // not confirmed.
                if (var.ValidRange.TryGetValue(out val))
                    return new ResolvedResult(val);
            }

            return ResolvedResult.ValueNotAvailable;
        }

        /// <summary>Resolves the value of a variable by the given <see cref="IKrlIdentifierReference"/>.</summary>
        /// <param name="reference">The reference of the variable to resolve.</param>
        /// <returns>The resolved result.</returns>
        public ResolvedResult Resolve(IKrlIdentifierReference reference)
        {
            return this.Resolve(reference.Name);
        }

        /// <summary>
        /// Adds a new variable, defined by <see cref="IVariableDeclaration" />, to this scope.
        /// </summary>
        /// <param name="variableDeclaration">Contains definition of a new variable.</param>
        public void Add(IVariableDeclaration variableDeclaration)
        {
            foreach (var id in variableDeclaration.GetIds())
            {
                // Array element accesses and names already present are skipped; the first
                // declaration of a name wins.
                if (id.IsArrayAccess || this.variables.ContainsKey(id.Name))
                    continue;

                this.variables.Add(id.Name, new Variable(id, this));
            }
        }

        /// <summary>
        /// Adds the variable with the given name to this scope.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="variable">The variable instance.</param>
        public void Add(string name, Variable variable)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (variable == null)
                throw new ArgumentNullException(nameof(variable));

            // Dictionary.Add throws if the name already exists, case-insensitively.
            this.variables.Add(name, variable);
        }

        /// <summary>
        /// Adds the specified variable to this scope.
        /// </summary>
        /// <param name="variable">The variable instance.</param>
        public void Add(Variable variable)
        {
            if (variable == null)
                throw new ArgumentNullException(nameof(variable));

            this.variables.Add(variable.Name, variable);
        }

        /// <summary>
        /// Determines if this scope contains the given variable.
        /// </summary>
        /// <param name="variable">The variable to look for.</param>
        /// <returns>True if this scope contains a variable with the same name.</returns>
        public bool Contains(Variable variable)
        {
            if (variable == null)
                throw new ArgumentNullException(nameof(variable));

            return this.Contains(variable.Name);
        }

        /// <summary>
        /// Creates a new variable scope that shares this instance of <see cref="VariableScope" /> as parent scope.
        /// </summary>
        /// <param name="name">The name of the new scope.</param>
        /// <returns>Returns the newly created <see cref="VariableScope" />.</returns>
        /// <remarks>A child scope clones the variables of the parent scope on first access.</remarks>
        public VariableScope CreateScope(string name)
        {
            // The child starts empty and only clones parent variables when they are first
            // accessed.
            return new VariableScope(this, name);
        }

        /// <summary>
        /// Gets all variables of this scope which are confirmed and can be promoted to the outer scope.
        /// </summary>
        /// <returns>An enumerable object of variables.</returns>
        public IEnumerable<Variable> GetPromotableVariables()
        {
            // Only confirmed variables are returned; assumed, dynamic and unknown values stay
            // local to this scope.
            foreach (var variable in this.variables.Values)
            {
                if (variable.State == ControlFlow.VariableStates.Confirmed)
                    yield return variable;
            }
        }

        /// <summary>
        /// Gets the variable with the specified name. Returns null if not found.
        /// </summary>
        /// <param name="variableName">The variable name.</param>
        /// <returns>The <see cref="Variable" /> instance or null if not found.</returns>
        public Variable GetVariable(string variableName)
        {
            Variable variable;
            return this.TryGetVariable(variableName, out variable) ? variable : null;
        }

        /// <summary>
        /// Gets all variables of this scope.
        /// </summary>
        /// <returns>An enumerable instance of the <see cref="Variable" /> class.</returns>
        public IEnumerable<Variable> GetVariables()
        {
            return this.variables.Values;
        }

        /// <summary>
        /// Sets the given value to the variable with the given name.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="value">The value of the variable to set.</param>
        public void SetValue(string name, object value)
        {
            Variable variable;
            // Names not present in this scope itself are ignored; outer scopes are not searched or
            // cloned.
            if (this.variables.TryGetValue(name, out variable))
                variable.Value = value;
        }

        /// <summary>
        /// Attempts to evaluate an <see cref="IKrlLogicalExpression" />.
        /// </summary>
        /// <typeparam name="T">The expected value type.</typeparam>
        /// <param name="logicalExpression">The <see cref="IKrlLogicalExpression" /> that shall be evaluated.</param>
        /// <param name="value">If evaluation succeeded the evaluated value otherwise the default value of <typeparamref name="T"/>.</param>
        /// <returns><c>True</c> on success otherwise <c>false</c>.</returns>
        /// <remarks>If the returned value of evaluating the given <see cref="IKrlLogicalExpression" /> is not of the specified
        /// type then the result of the method will be false and the returned value will be the default value.</remarks>
        public bool TryEvaluate<T>(IKrlLogicalExpression logicalExpression, out T value)
        {
            object result;
            // A result that is not of type T counts as failure, even when the evaluation itself
            // succeeded.
            if (this.TryEvaluate(logicalExpression, out result) && result is T)
            {
                var t = (T)result;
                value = t;
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        /// Attempts to evaluate a <see cref="IKrlLogicalExpression" />.
        /// </summary>
        /// <returns><c>True</c> if the evaluation succeeded otherwise <c>false</c>.</returns>
        /// <param name="logicalExpression">The <see cref="IKrlLogicalExpression" /> that shall be evaluated.</param>
        public bool TryEvaluate(IKrlLogicalExpression logicalExpression, out object value)
        {
            EvaluationResult eval = this.Evaluator.Evaluate(logicalExpression);
            if (eval.Succeeded())
            {
                value = eval.Value;
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Tries to get the variable with the name given by the passed <see cref="IKrlIdentifierReference" />.
        /// </summary>
        /// <param name="idReference">The <see cref="IKrlIdentifierReference" /> of the variable to get.</param>
        /// <param name="variable">The variable if found, otherwise null.</param>
        /// <returns>True if the requested variable is found.</returns>
        public bool TryGetOrCreateVariable(IKrlIdentifierReference idReference, out Variable variable)
        {
            // if any of the IKrlIdentifierReference have path (like [id].ValueType or .[id]) return null Variable
            if (idReference.HasPath())
            {
                // Paths such as member or array access cannot be tracked as whole variables.
                variable = null;
                return false;
            }

            return this.TryGetOrCreateVariable(idReference.Name, out variable);
        }

        /// <summary>
        /// Tries to get/create the variable with the given name.
        /// It will clone the variable from an outer scope and create new instance for this scope.
        /// The outer scope will remain unchanged by this.
        /// </summary>
        /// <param name="name">The name of the variable to get or create.</param>
        /// <param name="variable">The variable if found, otherwise null.</param>
        /// <returns>True if the requested variable is found.</returns>
        public bool TryGetOrCreateVariable(string name, out Variable variable)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (this.variables.TryGetValue(name, out variable))
                return true;

            Variable outer;
            // The lookup recurses through all ancestors; each level in between also gets its own
            // clone.
            if (this.parentScope != null && this.parentScope.TryGetOrCreateVariable(name, out outer))
            {
                // This copy-on-read step keeps changes made in this scope from reaching the parent
                // scope.
                variable = outer.Clone(this);
                this.Add(variable);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to get the variable with the given name.        
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="variable">The variable if found, otherwise null.</param>
        /// <returns>True if the requested variable is found.</returns>
        public bool TryGetVariable(string name, out Variable variable)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            // Unlike TryGetOrCreateVariable, this looks only in this scope and never creates a
            // clone.
            return this.variables.TryGetValue(name, out variable);
        }

        #endregion Public Methods and Operators

        #region Methods

        internal EvaluationResult Evaluate(IKrlExpression expression)
        {
            return this.Evaluator.Evaluate(expression);
        }

        /// <summary>
        /// Determines if this scope contains the variable with the given name.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <returns>True if this scope contains a variable with the given name.</returns>
        private bool Contains(string variableName)
        {
            if (variableName == null)
                throw new ArgumentNullException(nameof(variableName));

            return this.variables.ContainsKey(variableName);
        }

        #endregion Methods
    }
}
