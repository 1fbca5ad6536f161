
/*
 * Output format for catalog exports: JSON or protobuf.
 */
namespace Landalia.Projector.Commands.ExportCatalog
{
	public enum FileFormat
	{
		Json,
		Proto
	}
}
