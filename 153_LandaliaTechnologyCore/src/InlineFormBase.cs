using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using Landalia.TechnologyCore.InlineForms;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

// ReSharper disable VirtualMemberCallInConstructor

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// The base implementation for a KRL inline form.
    /// </summary>
     
    public abstract class InlineFormBase : ParameterContainer, IInlineForm
    {
        /// <summary>
        /// Callbacks are keyed by parameter name; the empty-string key holds the callbacks that run
        /// for every parameter change.
        /// </summary>
        private readonly Dictionary<string, List<Action<IParameterChangedContext>>> parameterCallbacks =
            new Dictionary<string, List<Action<IParameterChangedContext>>>();

        /// <inheritdoc cref="IInlineForm.DisplayText" />
        public abstract string DisplayText { get; }

        /// <inheritdoc cref="IInlineForm.Name" />
        public abstract string Name { get; }

        /// <inheritdoc cref="IInlineForm.PropertyChanged" />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormBase"/> class.
        /// </summary>
        protected InlineFormBase(
            [NotNull] ITechnology technology,
            [NotNull] IEnumerable<ICommandParameter> parameters) : base(parameters.ToDictionary(x => x.Name, StringComparer.OrdinalIgnoreCase))
        {
            // Events are enabled before the callbacks are registered so that later parameter
            // changes reach InvokeCallbacks.
            EnableRaisingEvents = true;
            Technology = technology ?? throw new ArgumentNullException(nameof(technology));
            // Parameters passed to the constructor raise no add event, so each one gets this form
            // as its validation context here.
            foreach (ICommandParameter p in ParameterDictionary.Values)
            {
                if (p is IRequiresValidationContext requiresValidationContext)
                {
                    requiresValidationContext.ValidationContext = this;
                }
            }
            // Runs a reflection scan from the constructor, so derived properties that carry
            // PropertyChangedBy are wired up before any subclass constructor body runs.
            RegisterPropertyChangedCallbacks();
        }

        /// <inheritdoc cref="IInlineForm.Technology" />
        public ITechnology Technology { get; }

        /// <inheritdoc />
        public virtual void ConvertFrom(IInlineForm sourceInlineForm)
        {
            // Parameters that cannot be converted are skipped one by one; a rejected parameter
            // keeps its current value.
            foreach (ICommandParameter p in ParameterDictionary.Values)
            {
                ICommandParameter sourceParameter = sourceInlineForm.GetParameter(p.Name);
                if (!CanConvertParameter(p, sourceParameter, sourceInlineForm))
                {
                    continue;
                }
                ConvertParameterValue(p, sourceParameter);
            }
        }
        
        /// <inheritdoc />
        public virtual IInlineFormCodeGenerator GetCodeGenerator(string language)
        {
            // Only "krl" is supported, compared ignoring case; any other language, null included,
            // gives null.
            if (!string.Equals(language, "krl", StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            return GetKrlCodeGenerator();
        }

        /// <summary>
        /// The language argument is ignored; the KRL importer is always the one asked for.
        /// </summary>
        public T GetImporter<T>(string language) where T : class, ILanguageImporter
        {
            return GetImporter<T>();
        }

        /// <inheritdoc />
        public virtual T GetImporter<T>() where T : class, ILanguageImporter
        {
            // ReSharper disable once MergeConditionalExpression
            return GetKrlParameterImporter() as T;
        }

        /// <inheritdoc />
        public void RegisterParameterChangedCallback([NotNull] string parameterName, [NotNull] Action<IParameterChangedContext> callback)
        {
            if (parameterName == null)
            {
                throw new ArgumentNullException(nameof(parameterName));
            }

            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            
            // The list is created on first use; registering the same callback twice makes it run
            // twice.
            if (!parameterCallbacks.TryGetValue(parameterName, out List<Action<IParameterChangedContext>> callbacks))
            {
                callbacks = new List<Action<IParameterChangedContext>>();
                parameterCallbacks[parameterName] = callbacks;
            }

            callbacks.Add(callback);
        }

        /// <inheritdoc />
        public void RegisterParameterChangedCallback([NotNull] Action<IParameterChangedContext> callback)
        {
            // The empty name is the key for general callbacks, and InvokeCallbacks runs those
            // first.
            RegisterParameterChangedCallback(string.Empty, callback);
        }

        /// <summary>
        /// Determines whether a parameter can be converted from another inline form.
        /// </summary>
        /// <param name="parameter">The parameter of this inline form.</param>
        /// <param name="sourceParameter">The parameter of the <paramref name="sourceInlineForm"/>.</param>
        /// <param name="sourceInlineForm">The <see cref="IInlineForm" /> instance from which the content is transferred.</param>
        /// <returns><see langword="true"/> if the parameter can be converted, otherwise <see langword="false"/>.</returns>
        protected virtual bool CanConvertParameter(ICommandParameter parameter, ICommandParameter sourceParameter, IInlineForm sourceInlineForm)
        {
            if (sourceParameter == null)
            {
                return false;
            }

            // The provider and command parameters are never copied, so each form keeps its own.
            if (parameter.Name == "IlfProvider")
            {
                return false;
            }

            if (parameter.Name == "IlfCommand")
            {
                return false;
            }

            // Missing patterns and units are treated as the empty string and null, so two
            // parameters that both lack them count as matching.
            if (sourceParameter.GetUniqueNamePattern(() => string.Empty) != parameter.GetUniqueNamePattern(() => string.Empty))
            {
                return false;
            }

            if (sourceParameter.Type != parameter.Type || 
                sourceParameter.GetUnit(() => null) != parameter.GetUnit(() => null))
            {
                return false;
            }

            // The source value must pass this parameter's own validation; a null result or an
            // empty array both count as valid.
            string[] validationResults = parameter.ValidateValue(sourceParameter.Value, this);
            return validationResults == null || validationResults.Length == 0;
        }

        /// <summary>
        /// Converts a parameter value in another inline form.
        /// </summary>
        /// <param name="parameter">The parameter of this inline form.</param>
        /// <param name="sourceParameter">The parameter of the <paramref name="sourceParameter"/>.</param>
        /// <remarks>
        /// The value is only converted if <see cref="CanConvertParameter(ICommandParameter, ICommandParameter, IInlineForm)"/> returns <see langword="true"/>.
        /// </remarks>
        protected virtual void ConvertParameterValue(ICommandParameter parameter, ICommandParameter sourceParameter)
        {
            parameter.Value = sourceParameter.Value;
        }

        /// <summary>
        /// Gets the KRL code generator for this inline form.
        /// </summary>
        /// <returns>The <see cref="IInlineFormCodeGenerator"/> instance.</returns>
        protected abstract IInlineFormCodeGenerator GetKrlCodeGenerator();

        /// <summary>
        /// Gets the KRL language importer.
        /// </summary>
        /// <returns>The KRL language importer.</returns>
        protected virtual IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new DefaultKrlParameterImporter(this);
        }

        /// <summary>
        /// Hides the parameter.
        /// </summary>
        /// <param name="parameterIdentifier">The parameter identifier.</param>
        /// <returns><see langword="true" /> if hiding the parameter succeeded, otherwise <see langword="false" />.</returns>
        protected bool HideParameter(string parameterIdentifier)
        {
            // The false argument is passed as allowCreateGroups, so a missing parameter gives
            // false instead of creating groups.
            ICommandParameter parameter = GetParameter(parameterIdentifier, false);
            if (parameter is null)
            {
                return false;
            }
            parameter.SetIsVisible(false);
            return true;
        }

        /// <inheritdoc />
        protected override void ParameterAddedOverride(object sender, ParameterEventArgs e)
        {
            if (e.Parameter is IRequiresValidationContext requiresValidationContext)
            {
                requiresValidationContext.ValidationContext = this;
            }
        }

        /// <inheritdoc />
        protected override void ParameterChangedOverride(object sender, ParameterChangedEventArgs e)
        {
            InvokeCallbacks(e);
        }

        /// <inheritdoc />
        protected override void ParameterRemovedOverride(object sender, ParameterEventArgs e)
        {
            // Clears the context so a removed parameter no longer points at this form.
            if (e.Parameter is IRequiresValidationContext requiresValidationContext)
            {
                requiresValidationContext.ValidationContext = null;
            }
        }

        /// <summary>
        /// Gets the names of the required parameters.
        /// </summary>
        /// <returns>A list of parameter names that are required parameters.</returns>
        protected virtual IEnumerable<string> GetRequiredParameterNames()
        {
            // By default there are no required parameters; subclasses add names.
            yield break;
        }

        /// <summary>
        /// Raises the <see>PropertyChanged</see> event.
        /// </summary>
        /// <param name="propertyName">The name of the parameter/property that has changed.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets if the parameter is visible.
        /// </summary>
        /// <param name="parameterIdentifier">The name pattern of the parameter.</param>
        /// <param name="value"><see langword="true"/> to make the parameter visible, otherwise <see langword="false"/>.</param>
        /// <returns><see langword="true"/> if the operation succeeded, otherwise <see langword="false"/>.</returns>
        protected bool SetIsVisible(string parameterIdentifier, bool value)
        {
            if (!value)
            {
                return HideParameter(parameterIdentifier);
            }
            return ShowParameter(parameterIdentifier);
        }

        /// <summary>
        /// Makes the <paramref name="parameterIdentifier"/> visible.
        /// </summary>
        /// <param name="parameterIdentifier">The name or pattern of the parameter.</param>
        /// <returns><see langword="true" /> if showing the parameter succeeded, otherwise <see langword="false" />.</returns>
        protected bool ShowParameter(string parameterIdentifier)
        {
            ICommandParameter parameter = GetParameter(parameterIdentifier, false);
            if (parameter is null)
            {
                return false;
            }
            parameter.SetIsVisible(true);
            return true;
        }

        /// <summary>
        /// Setups the UseInlineForm code generator sync.
        /// </summary>
        protected void SetupUseInlineFormCodeGeneratorSync()
        {
            // Aligns CodeGeneration with UseInlineForm at once, before the callbacks below are in
            // place.
            SetCodeGeneration(GetDefaultCodeGeneration());
            string GetDefaultCodeGeneration()
            {
                return GetUseInlineForm() ? "InlineFormCode" : "ExpertCode";
            }

            // The two callbacks update each other; each setter writes only when the value differs,
            // which stops the loop after one round.
            RegisterParameterChangedCallback("UseInlineForm", _ => { SetCodeGeneration(GetDefaultCodeGeneration()); });
            RegisterParameterChangedCallback("CodeGeneration", _ => { SetUseInlineForm("InlineFormCode".Equals(GetCodeGeneration(), StringComparison.InvariantCultureIgnoreCase)); });

            // UseInlineForm defaults to true when it has no value, so the default code generation
            // is "InlineFormCode".
            bool GetUseInlineForm() { return GetParameterValue<bool>("UseInlineForm", _ => true); }
            void SetUseInlineForm(bool value)
            {
                if (GetParameterValue<bool>("UseInlineForm") != value)
                {
                    SetParameterValue("UseInlineForm", value);
                }
            }
            string GetCodeGeneration() { return GetParameterValue<string>("CodeGeneration"); }
            void SetCodeGeneration(string value)
            {
                // Compares ignoring case, with "InlineFormCode" as the fallback, so a case-only
                // difference causes no write.
                if (!string.Equals(GetParameterValue<string>("CodeGeneration", _ => "InlineFormCode"), value, StringComparison.InvariantCultureIgnoreCase))
                {
                    SetParameterValue("CodeGeneration", value);
                }
            }
        }

        /// <summary>
        /// Invokes all callbacks for a certain parameter name and the general callbacks.
        /// </summary>
        /// <param name="eventArgs"></param>
        private void InvokeCallbacks(ParameterChangedEventArgs eventArgs)
        {
            // General callbacks run before the callbacks for the named parameter; each callback
            // gets a new context object.
            if (parameterCallbacks.TryGetValue(string.Empty, out List<Action<IParameterChangedContext>> generalCallbacks))
            {
                generalCallbacks.ForEach(c => c.Invoke(new ParameterChangedContext(eventArgs.Parameter, eventArgs.OldValue)));
            }
            // This lookup is case-sensitive, unlike the parameter dictionary, so a callback must
            // be registered with the exact casing the parameter reports.
            if (parameterCallbacks.TryGetValue(eventArgs.Parameter.Name, out List<Action<IParameterChangedContext>> specificCallbacks))
            {
                specificCallbacks.ForEach(c => c.Invoke(new ParameterChangedContext(eventArgs.Parameter, eventArgs.OldValue)));
            }
        }

        /// <summary>
        /// Registers callbacks on parameters to invoke the proper propertychnaged event. 
        /// </summary>
        private void RegisterPropertyChangedCallbacks()
        {
            // Only public properties are scanned; only the first PropertyChangedBy attribute on
            // each one is used.
            PropertyInfo[] properties = GetType().GetProperties();
            foreach (PropertyInfo property in properties)
            {
                var attibute = property.GetCustomAttributes<PropertyChangedByAttribute>(true).FirstOrDefault();
                IEnumerable<string> parameterNames = attibute?.Parameters;
                if (parameterNames is null)
                {
                    continue;
                }

                foreach (string parameterName in parameterNames)
                {
                    // Each parameter that is listed raises PropertyChanged for the property,
                    // through the closure over that property.
                    RegisterParameterChangedCallback(parameterName, c => RaisePropertyChanged(property.Name));
                }
            }
        }
    }
}
