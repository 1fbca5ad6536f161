/*
 * Flag helpers for GeometricFrameAndToolFilters that combine and test bits with bitwise operators
 * and return new values rather than changing the input.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
	public static class GeometricFrameAndToolFilter
	{
		public static GeometricFrameAndToolFilters Clear(this GeometricFrameAndToolFilters filters, GeometricFrameAndToolFilters flags)
		{
			return filters & ~flags;
		}

		public static bool IsNotSet(this GeometricFrameAndToolFilters filters, GeometricFrameAndToolFilters flags)
		{
			return (filters & ~flags) == 0;
		}

		/// <summary>
		/// All bits in flags must be set; when flags holds two bits and only one is set, the result
		/// is false.
		/// </summary>
		public static bool IsSet(this GeometricFrameAndToolFilters filters, GeometricFrameAndToolFilters flags)
		{
			return (filters & flags) == flags;
		}

		public static GeometricFrameAndToolFilters Set(this GeometricFrameAndToolFilters filters, GeometricFrameAndToolFilters flags)
		{
			return filters | flags;
		}
	}
}
