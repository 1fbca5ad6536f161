/*
 * Three modes for IStructure.AssignmentBehavior: assign uninitialized components, ignore them, or
 * Freeze.
 */
namespace BelneVel.KrlInterpreter.Memory
{
	public enum StructureAssignmentBehavior
	{
		AssignUninitializedComponents,
		IgnoreUninitializedComponents,

		Freeze
	}
}
