/*
 * Lists three kinds of path alignment: two surface normals and a bisector.
 */
namespace UX.LanviTix.ProcessLayer.Shared.Enums
{
	public enum PathAlignmentKind
	{
		RightSurfaceNormal,
		LeftSurfaceNormal,
		Bisector
	}
}
