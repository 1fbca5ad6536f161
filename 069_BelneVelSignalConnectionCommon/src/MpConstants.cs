/*
 * Names and keys for Multiprog data: the catalog boot file name, the option property flag that
 * MpExtensions reads to detect catalog options, a ProConOS identifier, and node and property names
 * for input and output segments, which have name, id, start byte, length and comment.
 */
namespace BelneVel.SignalConnection.Common
{
    public class MpConstants
    {
        public const string BootfileNameInCatalog = "BootFile.pro";

        public const string CatalogOptionIdentifier = "IsMultiprogCatalogOption";

        public const string InputSegmentsNodeName = "Input";

        public const string OutputSegmentsNodeName = "Output";

        public const string ProconosIdentifier = "PROCONOS 4-1";

        public const string SegmentPropertyComment = "Comment";

        public const string SegmentPropertyLength = "Length";

        public const string SegmentPropertyName = "Name";

        public const string SegmentPropertySegmentId = "SegmentId";

        public const string SegmentPropertyStartByte = "StartByte";

        public const string SegmentsNodeName = "Segments";
    }
}
