/*
 * Represents a labelled group of parameter infos. The full constructor chains to the label-only
 * one, so Label is set either way. Parameters starts as an empty read-only list until
 * SetParameters replaces it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    public class Group : DescriptionElement, IGroupInfo
    {
        public Group(string label)
        {
            Label = label;
        }

        public Group(string label, string id, uint index, string description) : this(label)
        {
            this.Id = id;
            this.Index = index;
            Description = description;
        }

        public string Description { get; }
        public string Id { get; }
        public uint Index { get; }
        /// <summary>
        /// Sorting is deferred, so it uses whatever Parameters holds when the result is enumerated;
        /// OrderBy is stable, so equal indexes keep their list order.
        /// </summary>
        public IOrderedEnumerable<IParameterInfo> GetAllParametersSortedByIndex()
        {
            return this.Parameters.OrderBy(parameterInfo => parameterInfo.Index);
        }
        public string Label { get; }

        public ReadOnlyCollection<IParameterInfo> Parameters { get; private set; } = new ReadOnlyCollection<IParameterInfo>(new List<IParameterInfo>());

        public override string ToString()
        {
            return string.Format("{0}  :  {1}", Id, GetType());
        }

        /// <summary>
        /// ReadOnlyCollection wraps the given list, so later changes to the caller's list show
        /// through Parameters.
        /// </summary>
        public void SetParameters(IList<IParameterInfo> parameters)
        {
            this.Parameters = new ReadOnlyCollection<IParameterInfo>(parameters);
        }
    }
}
