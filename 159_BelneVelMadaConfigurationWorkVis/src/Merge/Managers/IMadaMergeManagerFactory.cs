/*
 * Contract for a factory that returns the list of merge managers.
 */
using System.Collections.Generic;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public interface IMadaMergeManagerFactory
    {
        IList<IMadaMergeManager> GetManagers();
    }
}
