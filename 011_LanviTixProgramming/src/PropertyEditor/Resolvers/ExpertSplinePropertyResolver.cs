/*
 * Adds one extra property, "Assignments", to the property box of spline motion statements. It
 * applies to a SplineBlockStatement whose type is Segment or Block, and to a MotionStatement whose
 * MotionKind is Spline. The property is built on the selected object, and its editor type is set
 * to SplineAssignmentsItemEditor. Extend only appends to the box's existing Properties collection.
 */
using System.ComponentModel.Composition;
using LanviTix.Programming.Properties;
using LanviTix.Programming.PropertyEditor.Editors;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using PropertyDescriptor = LanviTix.Properties.PropertyDescriptor<object>;
using IPropertyExtender = LanviTix.Properties.IPropertyExtender;
using IExtendablePropertyBox = LanviTix.Properties.IExtendablePropertyBox;
using PropertyDescriptorMetadata = LanviTix.Properties.PropertyDescriptorMetadata;

namespace LanviTix.Programming.PropertyEditor.Resolvers {

	[Export(typeof(IPropertyExtender))]
	public class ExpertSplinePropertyResolver : IPropertyExtender {

		public int Priority => 10;

		public bool CanHandle(object selectedObject) {
			// A spline block of any other statement type is rejected here and then fails the
			// MotionStatement check below, unless it is also a MotionStatement.
			if (selectedObject is SplineBlockStatement splineBlock
				&& (splineBlock.StatementType == SplineBlockStatementType.Segment
				|| splineBlock.StatementType == SplineBlockStatementType.Block)) { return true; }
			return (selectedObject is MotionStatement && ((MotionStatement)selectedObject).MotionKind == MotionKind.Spline);
		}

		public void Extend(object selectedObject, IExtendablePropertyBox propertyBox) {
			// The display name and the category use the same resource string, so the property
			// appears under its own category in the editor.
			var propertyDescriptor =
				PropertyDescriptorMetadata.SetEditorType<PropertyDescriptor>(
					PropertySetup.For<object>("Assignments", selectedObject)
					.WithDisplayName(Resources.SplineAssignments)
					.WithCategory(Resources.SplineAssignments),
					typeof(SplineAssignmentsItemEditor));

			propertyBox.Properties.Add(propertyDescriptor);
		}
	}
}
