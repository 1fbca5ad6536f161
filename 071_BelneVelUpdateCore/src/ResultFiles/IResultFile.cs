/*
 * A named output file of a job, tied to an action and read as a stream.
 */
using System.IO;

namespace BelneVel.Update.Core.ResultFiles
{
    public interface IResultFile
    {
        string Name { get; }

        string ActionId { get; }

        Stream OpenRead();
    }
}
