/*
 * Pairs the parameter sets matched for an id's first and second path segments; either may be null.
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
	public class NumberType
	{
		[ExcludeFromAutomaticTest]
		public NumberType(object parent, object child)
		{
			Parent = parent;
			Child = child;
		}

		public object Child { get; set; }

		public object Parent { get; set; }
	}
}
