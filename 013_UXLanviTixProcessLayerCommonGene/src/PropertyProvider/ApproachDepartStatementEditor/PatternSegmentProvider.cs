/*
 * Turns an approach/depart pattern into property-grid rows: one heading row, then one two-field
 * text box per segment, where edits to either field are written straight back to that segment. The
 * rows are produced lazily, so the pattern is read only when the caller enumerates them, and a
 * null pattern yields no rows at all, not even the heading.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using TelveVo.Create3D;
using LanviTix.Properties;
using LanviTix.Properties.Editors.MultiExtendable.Extensions;
using LanviTix.Properties.Editors.MultiTextBox;
using UX.LanviTix.ProcessLayer.Shared.PropertyProvider;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor
{
    public class PatternSegmentProvider : IPropertyProvider
    {
        private readonly Direction direction;
        private readonly ApproachDepartPattern pattern;

        public PatternSegmentProvider(ApproachDepartPattern pattern, Direction direction)
        {
            this.pattern = pattern;
            this.direction = direction;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            if (pattern == null) yield break;
            // Up gets an upward arrow and Down a downward one; any other direction leaves segment
            // names without a prefix.
            var prefix = direction == Direction.Up ? "🡹 " : direction == Direction.Down ? "🡻 " : "";
            var patternCount = pattern.Count;
            {
                // The heading row shows the Length resource as its value and the Velocity resource
                // as its info text, labelling the two fields of the rows below it.
                yield return PropertySetup.For("", () => Resources.Length)
                    .WithCategory(Resources.ApproachDepartStatementMode)
                    .UseInfoBlock()
                    .ExtendWithInfoText(Resources.Velocity);
            }

            // Walks from the last segment to the first, so a pattern with three segments produces
            // rows for indices 2, 1, 0.
            for (var i = patternCount - 1; i >= 0; i--)
            {
                // The variable is declared inside the loop, so each pair of change callbacks below
                // writes to its own segment and not to the last one visited.
                var segment = pattern[i];
                var multiTextBoxData = new MultiTextBoxData()
                {
                    Values = new List<object>()
                    {
                        PropertySetup
                            .For(Resources.Length, segment.Length)
                            .SetUnit("mm")
                            .OnPropertyValueChanged(a => segment.Length = (double)a),
                        PropertySetup
                            .For(Resources.Velocity, segment.Velocity)
                            .SetUnit("m/s")
                            .OnPropertyValueChanged(a => segment.Velocity = (double)a)
                    }
                };
                yield return PropertySetup
                    .For(prefix + segment.LocalizedName, multiTextBoxData)
                    .WithCategory(Resources.ApproachDepartStatementMode)
                    .UseMultiTextBox();
            }
        }
    }
}
