using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Defines a technology package which may be loaded into an application.
    /// Typically this class serves as a root object, which manages access to
    /// inline forms, inline form carriers and inline forms.
    /// </summary>
    public abstract class Technology : ITechnology, IMotionInlineFormConverter
    {
        /// <summary>
        /// Lazy, so the attribute lookup by reflection runs at most once per instance, on the first
        /// read of Name.
        /// </summary>
        private readonly Lazy<string> technologyName;

        /// <summary> Gets the inline forms. </summary>
        protected Dictionary<string, Func<IInlineForm>> InlineForms { get; } = new Dictionary<string, Func<IInlineForm>>(StringComparer.OrdinalIgnoreCase);

        /// <summary> Gets the mappings between the provider key an the inline form names. </summary>
        protected Dictionary<string, string> ProviderMappings { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="Technology"/> class.
        /// </summary>
        protected Technology()
        {
            // ComputeName calls the virtual GetType, so the name reflects the concrete subclass.
            technologyName = new Lazy<string>(ComputeName);
        }

        /// <summary>
        /// Gets all inline form of the given <paramref name="targetMotion"/>.
        /// </summary>
        /// <param name="targetMotion">The target motion of the returned inline forms.</param>
        /// <returns>A collection of all inline forms with the given target motion.</returns>
        public virtual IEnumerable<IMotionInlineForm> GetInlineForms(Motion targetMotion)
        {
            return GetInlineForms(targetMotion, null);
        }

        /// <summary>
        /// Gets all inline forms of the given <paramref name="targetMotion"/> with the given name.
        /// </summary>
        /// <param name="targetMotion">The target motion of the returned inline forms.</param>
        /// <param name="motionName">The inline forms motion name.</param>
        /// <returns>Collection of inline forms.</returns>
        public IEnumerable<IMotionInlineForm> GetInlineForms(Motion targetMotion, string motionName)
        {
            // Each call creates and configures a fresh instance of every registered form before
            // filtering, so the cost grows with the number of registrations. A null motionName
            // matches every name.
            foreach (var inlineForm in GetInlineForms().OfType<IMotionInlineForm>().Where(x => x.Motion == targetMotion))
            {
                if (motionName is null || string.Equals(inlineForm.MotionName, motionName, StringComparison.OrdinalIgnoreCase))
                {
                    yield return inlineForm;
                }
            }
        }

        /// <summary>
        /// Gets the names of all inline forms which could be conversion targets for the given <paramref name="targetMotion"/>.
        /// </summary>
        /// <param name="targetMotion">The target motion of the returned inline forms.</param>
        /// <returns>Names of target inline forms.</returns>
        public IEnumerable<string> GetTargetInlineFormNames(Motion targetMotion)
        {
            return GetTargetInlineFormNames(targetMotion, null);
        }

        /// <summary>
        /// Gets the names of all inline forms which could be conversion targets.
        /// </summary>
        /// <param name="inlineForm">The inline form to be converted.</param>
        /// <param name="targetMotion">The target motion of the returned inline forms.</param>
        /// <returns>Names of target inline forms.</returns>
        public virtual IEnumerable<string> GetTargetInlineFormNames(IMotionInlineForm inlineForm, Motion targetMotion)
        {
            return GetTargetInlineFormNames(targetMotion);
        }

        /// <summary>
        /// Gets the names of all inline forms which could be conversion targets.
        /// </summary>
        /// <param name="targetMotion">The target motion of the returned inline forms.</param>
        /// <param name="motionName">The inline forms motion name.</param>
        /// <returns>Names of target inline forms.</returns>
        public virtual IEnumerable<string> GetTargetInlineFormNames(Motion targetMotion, string motionName)
        {
            return GetInlineForms(targetMotion, motionName).Select(x => x.Name);
        }

        /// <summary>
        /// Tries to get the name of the target inline form to which the given inline form
        /// could be converted.
        /// </summary>
        /// <param name="inlineForm">The inline form to be converted.</param>
        /// <param name="targetMotion">The target motion of the returned inline forms.</param>
        /// <param name="targetName">Name of converted inline form.</param>
        /// <returns><c>true</c> if a matching inline form could be found; otherwise <c>false</c>.</returns>
        public virtual bool TryGetConversionTargetName(IMotionInlineForm inlineForm, Motion targetMotion, out string targetName)
        {
            // Swaps the motion word inside the lowercased form name. Because the dictionary
            // ignores case, a form named "PtpSpline" with a target of Lin looks up "linspline".
            var sourceMotion = inlineForm.Motion.ToString().ToLowerInvariant();
            var destinationMotion = targetMotion.ToString();
            var lowerName = inlineForm.Name.ToLowerInvariant();
            var motionIndex = lowerName.IndexOf(sourceMotion, StringComparison.Ordinal);
            var name = motionIndex < 0 ? lowerName : lowerName.Remove(motionIndex, sourceMotion.Length).Insert(motionIndex, destinationMotion);
            if (InlineForms.ContainsKey(name))
            {
                targetName = name;
            }
            else
            {
                // Falls back to the first form for the target motion, in dictionary enumeration
                // order; targetName stays null if there is none.
                targetName = GetTargetInlineFormNames(targetMotion).FirstOrDefault();
            }

            return targetName != null;
        }

        /// <summary>
        /// Gets the display name of a technology.
        /// </summary>
        public virtual string Name => technologyName.Value;

        /// <summary>
        /// Gets a value indicating whether the technology contains an inline form with the specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">Name of the inline form to be searched.</param>
        /// <returns><c>true</c> if the technology contains the inline from; otherwise <c>false</c>.</returns>
        public virtual bool ContainsInlineForm([NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return InlineForms.ContainsKey(name);
        }

        /// <summary>
        /// Gets an inline form by its name.
        /// </summary>
        /// <param name="name">The name of the inline form to retrieve.</param>
        /// <returns>The inline form.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <c>null</c>.</exception>
        public virtual IInlineForm GetInlineForm(string name)
        {
            return GetInlineForm<IInlineForm>(name);
        }

        /// <summary>
        /// Gets an inline form through the trigger, command and variant of an expert command.
        /// </summary>
        /// <param name="provider">The expert command trigger.</param>
        /// <param name="command">The expert command name.</param>
        /// <param name="variant">The expert command variant.</param>
        /// <returns>Returns the inline form or null if no inline form exists for the given expert command.</returns>
        public virtual IInlineForm GetInlineForm(string provider, string command, string variant)
        {
            string searchKey = GetSearchKey(provider, command, variant);

            if (!ProviderMappings.TryGetValue(searchKey, out var inlineFormName))
            {
                return null;
            }

            return GetInlineForm(inlineFormName);
        }

        /// <summary>
        /// Gets the names of all available inline forms.
        /// </summary>
        /// <returns>The inline form names.</returns>
        public IEnumerable<string> GetInlineFormNames()
        {
            // The names are yielded lazily, so adding a form during enumeration throws.
            foreach (string name in InlineForms.Keys)
            {
                yield return name;
            }
        }

        /// <summary>
        /// Gets a list of all available inline forms.
        /// </summary>
        /// <returns>The inline forms.</returns>
        public virtual IEnumerable<IInlineForm> GetInlineForms()
        {
            foreach (Func<IInlineForm> factory in InlineForms.Values)
            {
                // A new instance is created on each enumeration, and configurable forms are
                // configured before callers see them.
                IInlineForm instance = factory();

                if (instance is IConfigurableInlineForm cfgInstance)
                {
                    cfgInstance.Configure();
                }

                yield return instance;
            }
        }

        /// <summary>
        /// Retrieves an inline form by its name.
        /// </summary>
        /// <param name="name">The name of the inline form to retrieve.</param>
        /// <param name="inlineForm">The inline form instance.</param>
        /// <returns>
        ///   <c>true</c> if an inline form with the specified name exists; otherwise <c>false</c>.
        /// </returns>
        public virtual bool TryGetInlineForm(string name, out IInlineForm inlineForm)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // The factory runs only when the name is registered; the lookup ignores case.
            inlineForm = InlineForms.TryGetValue(name, out var factory) ? factory() : null;

            if (inlineForm is IConfigurableInlineForm cfgInlineForm)
            {
                cfgInlineForm.Configure();
            }

            return inlineForm != null;
        }

        /// <summary>
        /// Gets the import handler.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>IKrlImportHandler.</returns>
        public virtual IKrlImportHandler GetImportHandler(IKrlContext context)
        {
            // A positive statement count means the leading statements carry technology info. The
            // import handler later takes exactly that many statements.
            int statementCount = KrlImportUtils.GetTechnologyInfo(context.Statements, out string provider, out string command, out string variant);
            if (statementCount > 0)
            {
                string name = GetName(provider, command, variant);
                if (name != null)
                {
                    return new KrlImportHandler
                    {
                        StatementImportCount = statementCount,
                        Technology = this,
                        ResponsibleInlineFormName = name,
                        ImportHandler = () => this.CreateAndImport(name, context.Statements.Take(statementCount)),
                    };
                }
            }

            return KrlImportHandler.NotResponsible(this);
        }

        /// <summary>
        /// Gets the name of a technology for its associated type.
        /// </summary>
        /// <param name="technologyType">The type.</param>
        /// <returns>Name of the technology.</returns>
        public static string GetNameByType(Type technologyType)
        {
            var nameAttribute = GetNameAttribute(technologyType);
            return nameAttribute?.TechnologyName;
        }

        /// <summary>
        /// Registers an <paramref name="factory">inline form factory</paramref> with a specific <paramref name="name"/>.
        /// </summary>
        /// <param name="name">Name of the inline form.</param>
        /// <param name="factory">Factory creating instances of the inline form.</param>
        /// <param name="providerKeys">Command providers.</param>
        protected virtual void AddInlineForm(
            [NotNull] string name,
            [NotNull] Func<IInlineForm> factory,
            params string[] providerKeys)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // Dictionary.Add throws on a duplicate name, including names that differ only in
            // letter case.
            this.InlineForms.Add(name, factory);

            AddProviderMappings(name, providerKeys);
        }

        /// <summary>
        /// Registers an <paramref name="factory">inline form factory</paramref> with a specific <paramref name="name"/>.
        /// </summary>
        /// <param name="name">Name of the inline form.</param>
        /// <param name="factory">Factory creating instances of the inline form.</param>
        protected void AddInlineForm(string name, Func<IInlineForm> factory)
        {
            // The null is passed as the params array itself, which AddProviderMappings treats as
            // "no keys".
            AddInlineForm(name, factory, null);
        }

        /// <summary>
        /// Connects the given provider keys with the inline form with the given name.
        /// </summary>
        /// <param name="name">The inline form name.</param>
        /// <param name="providerKeys">Command providers.</param>
        protected virtual void AddProviderMappings([NotNull] string name, params string[] providerKeys)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (providerKeys is null)
            {
                return;
            }

            // Blank keys are skipped. A duplicate key throws, so a provider key maps to exactly
            // one form.
            foreach (var providerKey in providerKeys.Where(key => !string.IsNullOrWhiteSpace(key)))
            {
                ProviderMappings.Add(providerKey, name);
            }
        }

        /// <summary>
        /// Creates an inline form instance by its name and imports the given KRL statements into it.
        /// </summary>
        /// <param name="inlineFormName">Name of the inline form.</param>
        /// <param name="statements">The KRL statements to import.</param>
        /// <returns>The inline form instance with imported content.</returns>
        protected IInlineForm CreateAndImport(string inlineFormName, IEnumerable<IKrlStatement> statements)
        {
            IInlineForm inlineForm = this.GetInlineForm(inlineFormName);
            // Assumes every registered form that is imported this way provides a "krl" importer.
            IKrlLanguageImporter importer = inlineForm.GetImporter<IKrlLanguageImporter>("krl");
            importer.Import(statements);
            return inlineForm;
        }

        /// <summary>
        /// Gets the value of the <see cref="GetInlineForm(string)"/> method.
        /// </summary>
        /// <param name="name">Name of the inline form.</param>
        /// <typeparam name="T">Concrete inline form type.</typeparam>
        /// <returns>Found inline form instance.</returns>
        protected T GetInlineForm<T>(string name) where T : class, IInlineForm
        {
            if (TryGetInlineForm(name, out var inlineForm))
            {
                // When the form exists but is not a T, this returns null instead of throwing.
                return inlineForm as T;
            }

            throw new InvalidOperationException("The inline form with name " + name + " could not be found.");
        }

        /// <summary>
        /// Gets the inline form name based on the given provider key. Convenience method for getting a
        /// generic inline form name without a specified target.
        /// </summary>
        /// <param name="provider">The expert command provider.</param>
        /// <param name="command">The expert command name.</param>
        /// <param name="variant">The expert command variant.</param>
        /// <returns>The name of the associated inline form or null the provider is unknown for this technology.</returns>
        protected string GetName(string provider, string command, string variant)
        {
            string searchKey = GetSearchKey(provider, command, variant);

            if (!ProviderMappings.TryGetValue(searchKey, out var inlineFormName))
            {
                return null;
            }

            return inlineFormName;
        }

        /// <summary>
        /// Returns the inline form name based on the given expert command provider.
        /// </summary>
        /// <param name="provider">The expert command provider.</param>
        /// <param name="command">The expert command name.</param>
        /// <param name="variant">The expert command variant.</param>
        /// <param name="name">The inline form name.</param>
        /// <returns>Returns true if the name exists else false.</returns>
        protected bool TryGetName(string provider, string command, string variant, out string name)
        {
            name = GetName(provider, command, variant);
            return name != null;
        }

        /// <summary>
        /// Gets the technology name attribute of the given type.
        /// </summary>
        /// <param name="type">The to be inspected type.</param>
        /// <returns>Returns the found technology name attribute or null.</returns>
        private static TechnologyNameAttribute GetNameAttribute(Type type)
        {
            // inherit is true, so a subclass without its own attribute uses its base class's name.
            return (TechnologyNameAttribute)type.GetCustomAttributes(typeof(TechnologyNameAttribute), true).FirstOrDefault();
        }

        /// <summary>
        /// Concatenates the given provider keys into one single mapping key using the format
        /// {provider}/{command}/{variant} or {provider}/{command} or {provider}.
        /// </summary>
        /// <param name="provider">The expert command provider.</param>
        /// <param name="command">The expert command name.</param>
        /// <param name="variant">The expert command variant.</param>
        /// <returns>Returns the combined key.</returns>
        /// <exception cref="ArgumentNullException">The exception is thrown if no provider is specified.</exception>
        private static string GetSearchKey(string provider, string command, string variant)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            // A blank command or variant is dropped from the key. For example,
            // ("Glue","Start",null) gives "Glue/Start", while ("Glue",null,"A") gives "Glue/A",
            // the same key as ("Glue","A",null).
            return provider +
                   (string.IsNullOrWhiteSpace(command) ? string.Empty : "/" + command) +
                   (string.IsNullOrWhiteSpace(variant) ? string.Empty : "/" + variant);
        }

        /// <summary>
        /// Computes the name.
        /// </summary>
        /// <returns>The name.</returns>
        private string ComputeName()
        {
            var type = GetType();
            // Falls back to the CLR type name when no TechnologyNameAttribute is present.
            return GetNameByType(type) ?? type.Name;
        }
    }
}
