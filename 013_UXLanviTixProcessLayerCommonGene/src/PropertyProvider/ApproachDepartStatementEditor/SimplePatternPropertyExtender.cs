/*
 * Adds editable segment rows to the property box of an approach or depart statement when its
 * pattern setting is the simple pattern. It is exported through MEF as a property extender.
 * CanHandle accepts any ApproachDepartStatementBase, and Extend then checks the statement's
 * validity, the presence of the pattern property and that property's current value before handing
 * row creation to PatternSegmentProvider.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Properties;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider.ApproachDepartStatementEditor
{
    [Export(typeof(IPropertyExtender))]
    public class SimplePatternPropertyExtender : IPropertyExtender
    {
        public int Priority { get; } = 20;

        public bool CanHandle(object selectedObject)
        {
            return (selectedObject is ApproachDepartStatementBase);
        }

        public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
        {
            if (propertyBox == null || selectedObject == null)
            {
                return;
            }
            var activeObject = selectedObject as ApproachDepartStatementBase;
            //if not valid show an info box and nothing more
            if (!Utils.IsNotNullAndIsValid(activeObject))
            {
                // An invalid statement gets only an info box saying it is not valid, and no
                // segment rows.
                propertyBox.Properties.Add(PropertySetup
                    .For("info2",
                        () => Resources.ObjectNotValid)
                    .WithCategory(Resources.ApproachDepartStatementMode)
                    .UseInfoBox());
                return;
            }
            var direction = GetDirection(activeObject);
            var patternProperty = GetPatternProperty(activeObject);
            // Rows are added only if the box already lists a property named by
            // PatternPropertyName; without it the box is left unchanged.
            if (propertyBox.Properties.FirstOrDefault(x => x.Name == activeObject?.PatternPropertyName) ==
                null) return;
            // The value is read from the parent statement's property, not from the box, and
            // compared as text with SIMPLE; any other pattern adds nothing.
            if ((patternProperty?.Value.ToString() != ApproachDepartPattern.SIMPLE)) return;
            var extender = new PatternSegmentProvider(activeObject?.Pattern, direction);
            foreach (var prop in extender.GetProperties())
            {
                propertyBox.Properties.Add(prop);
            }
        }

        private static Direction GetDirection(ApproachDepartStatementBase activeObject)
        {
            // Approach statements get the downward arrow, and every other statement of this base
            // type gets the upward one.
            return activeObject is ApproachStatement ? Direction.Down : Direction.Up;
        }

        private static IProperty GetPatternProperty(ApproachDepartStatementBase activeObject)
        {
            // The pattern setting is held by the statement that owns the scope containing this
            // one, and it is looked up by the same PatternPropertyName.
            return activeObject?.ParentScope.ParentStatement?.GetProperty(activeObject?.PatternPropertyName);
        }
    }
}
