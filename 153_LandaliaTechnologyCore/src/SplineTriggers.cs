using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Landalia.TechnologyCore.ParameterAttributes;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Implements an <see cref="ICommandParameterList"/> for spline trigger.
    /// </summary>
    public class SplineTriggers
        : CloneableParameterContainer<SplineTriggers>
        , ICommandParameterList
    {
        /// <summary>
        /// The regular expression used for parameter creation.
        /// </summary>
        private static readonly Regex TriggerNameRegex = new Regex(
            @"Trigger(?'number'[1-8])",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineTriggers"/> class.
        /// </summary>
        public SplineTriggers()
            : base(CreateParameters(), enableRaisingEvents: true)
        {
        }

        /// <summary>
        /// Creates all parameters.
        /// </summary>
        /// <returns>A dictionary containing all parameters of this container keyed by their name.</returns>
        private static IDictionary<string, ICommandParameter> CreateParameters()
        {
            // The container starts with just the two action parameters; trigger groups are added
            // later, one parameter each.
            var builder = ParameterBuilder.CreateNew();

            builder.CreateActionParameter("AddTrigger")
                .WithDisplayName(Resources.AddTriggerDisplayName)
                .WithCategory(Resources.TriggerGroupDisplayName)
                .WithAction(AddTriggerAction)
                .Done();

            builder.CreateActionParameter("RemoveTrigger")
                .WithDisplayName(Resources.RemoveTriggerDisplayName)
                .WithCategory(Resources.TriggerGroupDisplayName)
                .WithAction(RemoveTriggerAction)
                .Done();

            return builder.ToDictionary();
        }

        /// <summary>
        /// Executes the removing action of the last trigger.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private static void RemoveTriggerAction(ICommandParameter sender)
        {
            (sender.Container as SplineTriggers)?.RemoveTrigger();
        }

        /// <summary>
        /// Removes the last trigger.
        /// </summary>
        public void RemoveTrigger()
        {
            // Removes the last trigger parameter in dictionary enumeration order; the add and
            // remove actions are skipped.
            var lastTriggerParameter = ParameterDictionary.Values.LastOrDefault(x => x.Value is SplineTrigger);
            if (!(lastTriggerParameter is null))
            {
                // Triggers left behind are not renumbered.
                RemoveParameter(lastTriggerParameter);
            }
        }

        /// <summary>
        /// Executes the adding action of a new trigger.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private static void AddTriggerAction(ICommandParameter sender)
        {
            (sender.Container as SplineTriggers)?.AddTrigger();
        }

        /// <summary>
        /// Adds a new trigger using the <see cref="SplineTrigger"/> parameter container class.
        /// </summary>
        /// <returns>The added <see cref="SplineTrigger"/> instance.</returns>
        public SplineTrigger AddTrigger()
        {
            var parameterGroup = new SplineTrigger();
            return AddTrigger(parameterGroup);
        }

        /// <summary>
        /// Adds a new trigger based on the given instance of a <see cref="SplineTrigger"/>.
        /// </summary>
        /// <param name="trigger">The to be added.</param>
        /// <returns>Returns the added trigger.</returns>
        public SplineTrigger AddTrigger(SplineTrigger trigger)
        {
            // Numbering starts at the current trigger count plus one and skips names that already
            // exist, which can happen after a middle trigger is removed.
            int number = ParameterDictionary.Values.Count(x => x.Value is SplineTrigger) + 1;
            while (ContainsParameter($"Trigger{number}"))
            {
                ++number;
            }

            return this.AddTrigger(number, trigger);
        }

        /// <summary>
        /// Add a new trigger using the <see cref="SplineTrigger"/> parameter container class and its commands.
        /// </summary>
        /// <param name="number">The trigger number.</param>
        /// <param name="trigger">The to be added trigger.</param>
        /// <returns>Returns the added trigger.</returns>
        private SplineTrigger AddTrigger(int number, SplineTrigger trigger)
        {
            // The parameter name "TriggerN" is the key that TriggerNameRegex parses back in
            // CreateParameter; the group title carries a space, as in "Trigger 2".
            var parameter = SplineParameterBuilder.CreateNew()
                .CreateParameterGroup<SplineTrigger>($"Trigger{number}")
                .WithValue(trigger)
                .WithGroup($"Trigger {number}")
                .WithDisplayMode(DisplayModes.AlwaysEnabled)
                .WithVisibility(true)
                .Parameter;

            AddParameter(parameter);
            return trigger;
        }

        /// <summary> Gets all trigger. </summary>
        public IEnumerable<SplineTrigger> Triggers
        {
            get
            {
                return ParameterDictionary.Values
                       .Where(p => p.Value is SplineTrigger)
                       .Select(p => (SplineTrigger)p.Value);
            }
        }

        /// <summary> Gets a value indicating whether this instance is enabled. </summary>
        public bool Enabled
        {
            get
            {
                return Triggers.Any();
            }
        }

        /// <summary>
        /// Gets the index of the given parameter within the containing triggers.
        /// </summary>
        /// <param name="splineTriggerParameter">Parameter to be searched.</param>
        /// <returns>The found index else -1.</returns>
        public int IndexOf(ICommandParameter splineTriggerParameter)
        {
            var splineTrigger = splineTriggerParameter.Value as SplineTrigger;
            if (splineTrigger != null)
            {
                return IndexOf(splineTrigger);
            }

            return -1;
        }

        /// <summary>
        /// Gets the index of the given trigger container.
        /// </summary>
        /// <param name="splineTrigger">The to be searched trigger.</param>
        /// <returns>The found index else -1.</returns>
        public int IndexOf(SplineTrigger splineTrigger)
        {
            // Indices are 1-based in Triggers enumeration order, and -1 means not found. Because
            // Equals is used rather than a reference check, the result depends on how
            // SplineTrigger defines equality.
            int idx = 1;
            foreach (var trigger in Triggers)
            {
                if (Equals(trigger, splineTrigger))
                {
                    return idx;
                }

                ++idx;
            }

            return -1;
        }

        /// <summary>
        /// Determines whether a parameter can be created by this parameter list.
        /// </summary>
        /// <param name="parameterName">Name of the parameter to be created.</param>
        /// <returns><c>true</c> true if the parameter can be created; otherwise <c>false</c>.</returns>
        public bool CanCreateParameter(string parameterName)
        {
            // The regex is not anchored, so any name containing "Trigger1" through "Trigger8"
            // matches, for example "MyTrigger3x"; only digits 1 to 8 are accepted.
            return !ContainsParameter(parameterName) && TriggerNameRegex.IsMatch(parameterName);
        }

        /// <summary>
        /// Creates the paramter.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <returns>the created parameter.</returns>
        public ICommandParameter CreateParameter(string parameterName)
        {
            Match match = TriggerNameRegex.Match(parameterName);
            if (!match.Success)
            {
                throw new ArgumentException("Invalid trigger name", nameof(parameterName));
            }

            // This cannot throw, because the group holds exactly one digit from 1 to 8. The
            // trigger is numbered from the name rather than from the current count.
            int number = int.Parse(match.Groups["number"].Value);
            // Returns the owning parameter that AddTrigger attached, not the trigger container.
            return AddTrigger(number, new SplineTrigger()).Owner;
        }

        /// <summary>
        /// Deletes the parameter with the given name.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        public void DeleteParameter(string parameterName)
        {
            RemoveParameter(parameterName);
        }

        /// <inheritdoc />
        IEnumerable<object> IParameterList.GetElements() => Triggers;

        /// <inheritdoc />
        Type IParameterList.ElementType => typeof(SplineTrigger);

        /// <inheritdoc />
        int IParameterList.Count => Triggers.Count();

        /// <inheritdoc />
        object IParameterList.GetElementAt(int index) => Triggers.ElementAt(index);

        /// <inheritdoc />
        void IParameterList.AddElement(object element) => AddTrigger((SplineTrigger)element);
    }
}
