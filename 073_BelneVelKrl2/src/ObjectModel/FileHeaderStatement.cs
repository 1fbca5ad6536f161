/*
 * Common base that marks file parts belonging to the file header.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using Contracts;

    internal abstract class FileHeaderStatement : FilePart, IKrlFileHeader
    {
    }
}
