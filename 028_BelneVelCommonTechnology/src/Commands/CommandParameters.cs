/*
 * Keeps a copied list of parameter descriptions and builds new parameter sets from it, either
 * blank or filled with defaults. Each call creates new parameter objects, recursing through the
 * child descriptions. A returned set can therefore be changed without touching the descriptions or
 * any other set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// The parameter descriptions of a command, and fresh parameter sets built from them.
    /// </summary>
    public class CommandParameters : ICommandParameters
    {
        private readonly List<ICommandParameterDescription> descriptions;

        public CommandParameters(IEnumerable<ICommandParameterDescription> descriptions)
        {
            // ToList copies the sequence, so later changes to the source do not reach this list.
            this.descriptions = descriptions.ToList();
        }

        public int Count => descriptions.Count;

        /// <summary>Parameters holding their descriptions' default values.</summary>
        public ICollection<ICommandParameter> GetDefaultParameters() => descriptions.Select(d => Create(d, true)).ToList();

        /// <summary>Parameters without values.</summary>
        public ICollection<ICommandParameter> GetCommandParameters() => descriptions.Select(d => Create(d, false)).ToList();

        public IEnumerator<ICommandParameterDescription> GetEnumerator() => descriptions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Copies only the name, type, label, unit and children; bounds, step, flags and the
        /// required mark are not carried over.
        /// </summary>
        private static ICommandParameter Create(ICommandParameterDescription description, bool withDefault)
        {
            var parameter = new CommandParameter(description.Name, description.Type)
            {
                Label = description.Label,
                Unit = description.Unit,
                Children = description.Children?.Select(c => Create(c, withDefault)).ToList()
            };
            // A null default leaves Value unset, so that parameter looks the same in both kinds of
            // set.
            if (withDefault && description.DefaultValue != null)
            {
                parameter.Value = description.DefaultValue;
            }

            return parameter;
        }
    }
}
