/*
 * An update instruction set that also carries settable Name and FullName strings.
 */
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.Persistence.Data
{
    public interface IUpdateBundle : IUpdateInstructionSet
    {
        string FullName { get; set; }

        string Name { get; set; }
    }
}
