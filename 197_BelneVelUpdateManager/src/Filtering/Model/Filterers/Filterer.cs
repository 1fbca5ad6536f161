using System.Collections.Generic;
using BelneVel.UpdateManager.MainWindow.ViewModel;

namespace BelneVel.UpdateManager.Filtering.Model.Filterers
{
    /// <summary>
    /// Reads the values of one criterion from a controller (its filterable property of that name).
    /// </summary>
    public class Filterer : IFilterer
    {
        public Filterer(FilteringCriteria criteria)
        {
            Criteria = criteria;
        }

        public FilteringCriteria Criteria { get; }

        public IEnumerable<string> ApplyFilter(TargetViewModel controller)
        {
            return controller.GetPropertyValue(Criteria.ToString()) ?? new string[0];
        }
    }
}
