/*
 * Four assertion conditions with explicit values; IS_TRUE is zero and thus default.
 */
namespace Landalia.TechnologyCore.Properties
{
	public enum AssertionConditionType
	{
		IS_TRUE = 0,
		IS_FALSE = 1,
		IS_NULL = 2,
		IS_NOT_NULL = 3
	}
}
