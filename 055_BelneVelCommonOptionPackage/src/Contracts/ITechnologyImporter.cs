/*
 * Declares an async import from a path, with a flag choosing whether files are moved.
 */
using System.Threading.Tasks;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface ITechnologyImporter
    {
        Task ImportExistingTechnologyAsync(string pathOfTechnology, bool shouldMoveFiles);
    }
}
