using System.Collections.Generic;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Names a parameter's group and category and holds the shared actions offered at each level.
    /// </summary>
    public class ParameterGroupDescription : ParameterAttribute, IParameterGroupDescription
    {
        private List<ISharedAction> categoryActions;
        private string categoryName;
        private List<ISharedAction> groupActions;
        private string groupName;

        /// <summary>
        ///     Gets or sets the name of the parameters group.
        /// </summary>
        public string GroupName
        {
            get => groupName;
            set
            {
                // Unlike the other attributes, these setters raise PropertyChanged even when the
                // value is unchanged.
                groupName = value;
                RaisePropertyChanged(nameof(GroupName));
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the parameter defines actions on group level.
        /// </summary>
        public bool DefinesGroupActions => groupActions != null && groupActions.Count > 0;

        /// <summary>
        ///     Gets a value indicating whether the parameter defines action on category level.
        /// </summary>
        public bool DefinesCategoryActions => categoryActions != null && categoryActions.Count > 0;

        /// <summary>
        ///     Gets the group action list, whatever a collection or a single view.
        /// </summary>
        public IList<ISharedAction> GroupActions => groupActions ?? (groupActions = new List<ISharedAction>());

        /// <summary>
        ///     Gets the category action list, whatever a collection or a single view.
        /// </summary>
        public IList<ISharedAction> CategoryActions => categoryActions ?? (categoryActions = new List<ISharedAction>());

        /// <summary>
        ///     Gets or sets the name of the related category.
        /// </summary>
        public string CategoryName
        {
            get => categoryName;
            set
            {
                categoryName = value;
                RaisePropertyChanged(nameof(CategoryName));
            }
        }
    }
}
