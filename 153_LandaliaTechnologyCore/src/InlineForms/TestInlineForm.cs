/*
 * Inline form for a TEST command that manages custom positions kept in the list held by its
 * "Points" parameter. Position lookup, creation and removal all work directly on that list.
 * DisplayText reports the parameter count and the position names, and code generation uses
 * TestCodeGenerator.
 */
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.InlineForms
{
    public class TestInlineForm : InlineFormBase, ICustomPositionHandler
    {
        public static readonly string Identifier = "TEST";

        public TestInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters) 
            : base(technology, parameters)
        {
        }

        /// <summary>
        /// Positions is null when there is no Points parameter or its value is not a
        /// ParameterList&lt;CustomPosition&gt;; the other position methods dereference it directly
        /// and need it to be non-null.
        /// </summary>
        public bool CanCreatePosition() => Positions != null;

        public bool CanRemove(IVariableCommandParameter position)
        {
            return Positions.Any(x => Equals(x.PositionParameter, position));
        }

        /// <summary>
        /// Name matching here and in RemovePosition(string) is exact and case-sensitive, while
        /// GetPosition ignores case.
        /// </summary>
        public bool CanRemove(string name)
        {
            return Positions.Any(x => Equals(x.PositionName, name));
        }

        public IVariableCommandParameter CreatePosition()
        {
            var position = new CustomPosition();
            Positions.Add(position);
            return position.PositionParameter;
        }

        public IVariableCommandParameter GetPosition(string name) =>
            Positions.FirstOrDefault(p => string.Equals(p.PositionName, name, StringComparison.InvariantCultureIgnoreCase))?.PositionParameter;

        public IEnumerable<IVariableCommandParameter> GetPositions() => Positions.Select(p => p.PositionParameter);

        public bool RemovePosition(IVariableCommandParameter position)
        {
            var customPosition = Positions.FirstOrDefault(x => Equals(x.PositionParameter, position));

            // Removes only the first matching entry and returns false when nothing matches.
            return customPosition != null && Positions.Remove(customPosition);
        }

        public bool RemovePosition(string name)
        {
            var customPosition = Positions.FirstOrDefault(x => Equals(x.PositionName, name));

            return customPosition != null && Positions.Remove(customPosition);
        }

        /// <summary>
        /// Refresh is tied to position name changes; the text reads, for example, "TEST PARAMETERS
        /// = 3, [P1, P2]".
        /// </summary>
        [PropertyChangedBy(nameof(CustomPosition.PositionName))]
        public override string DisplayText =>
            $"TEST PARAMETERS = {ParameterDictionary.Count}, [{GetPositionNames()}]";

        private string GetPositionNames() => string.Join(", ", Positions.Select(p => p.PositionName));
        
        public override string Name => Identifier;

        /// <summary>
        /// Re-read from the parameter on every access rather than cached.
        /// </summary>
        public ParameterList<CustomPosition> Positions => GetParameter("Points")?.Value as ParameterList<CustomPosition>;

        protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
        {
            return new TestCodeGenerator(ParameterDictionary);
        }

        protected override IKrlLanguageImporter GetKrlParameterImporter()
        {
            return new DefaultKrlParameterImporter(this);
        }
    }
}
