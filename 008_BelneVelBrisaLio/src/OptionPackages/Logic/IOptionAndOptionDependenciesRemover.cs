/*
 * Declares a single operation taking the option to remove and the list of installed options it is
 * removed from.
 */
using System.Collections.Generic;
using BelneVel.BrisaLio.OptionPackages.ViewModels;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    public interface IOptionAndOptionDependenciesRemover
    {
        void RemoveOptionAndDependencies(InstalledOptionData optionToRemove, IList<InstalledOptionData> installedOptions);
    }
}
