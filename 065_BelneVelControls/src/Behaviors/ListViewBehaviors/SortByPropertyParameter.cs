/*
 * Immutable pair of property name and direction that ColumnSortBehavior passes to the sort
 * command's CanExecute and Execute. A bound command receives this type as its parameter.
 */
using System.ComponentModel;

namespace BelneVel.Controls.Behaviors.ListViewBehaviors
{
    public class SortByPropertyParameter
    {
        public SortByPropertyParameter(string propertyName, ListSortDirection sortDirection)
        {
            PropertyName = propertyName;
            SortDirection = sortDirection;
        }

        public string PropertyName
        {
            get;
            private set;
        }

        public ListSortDirection SortDirection
        {
            get;
            private set;
        }
    }
}
