/*
 * Holds a command-line parser, a parameter name and an optional flag together as one read-only
 * object; the constructor stores them without null checks.
 */
using BelneVel.CoreUtil.CommandLineArguments;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
	public class SetParameterDto
	{
		public SetParameterDto(CommandLineArgumentParser parser, string nameOfParameter, bool isOptional)
		{
			this.Parser = parser;
			this.NameOfParameter = nameOfParameter;
			this.IsOptional = isOptional;
		}

		public bool IsOptional { get; }

		public string NameOfParameter { get; }

		public CommandLineArgumentParser Parser { get; }
	}
}
