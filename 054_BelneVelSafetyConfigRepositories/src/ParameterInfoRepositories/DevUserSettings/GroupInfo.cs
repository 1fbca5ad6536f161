namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// This class stores the parameter information to a group.
    /// It contains a list of parameter informations.
    /// </summary>
    public class GroupInfo : IGroupInfo
    {
        /// <summary>
        /// The reference to the activation parameter info interface object to decide whether a parameter is the activation parameter of the group.
        /// </summary>
        private readonly IGroupActivationParameterInfo activationParameterInfo;

        /// <summary>
        /// The list of registered parameters of the group.
        /// </summary>
        private readonly IList<IParameterInfo> parameterInfos = new List<IParameterInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInfo"/> class.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <param name="groupIndex">The group index.</param>
        /// <param name="activationParameterInfo">The object for a sub system call.</param>
        /// <exception cref="System.ArgumentNullException">groupId or activationParameterInfo</exception>
        public GroupInfo(string groupId, uint groupIndex, IGroupActivationParameterInfo activationParameterInfo)
        {
            if (groupId == null)
            {
                throw new System.ArgumentNullException(nameof(groupId));
            }

            if (activationParameterInfo == null)
            {
                throw new System.ArgumentNullException(nameof(activationParameterInfo));
            }

            this.GroupId = groupId;
            this.GroupIndex = groupIndex;
            this.activationParameterInfo = activationParameterInfo;
        }

        /// <summary>
        /// Gets the clone of this object.
        /// </summary>
        /// <returns>The clone of this object.</returns>
        public object Clone()
        {
            // The clone shares the activation lookup object but gets copies of the parameters;
            // re-adding them through AddParameter recomputes ActivationParameter on the copies.
            GroupInfo group = new GroupInfo(this.GroupId, this.GroupIndex, this.activationParameterInfo);
            foreach (IParameterInfo parameterInfo in this.parameterInfos)
            {
                // A parameter whose Clone does not return an IParameterInfo is added as null, and
                // SetActivationParameter would then fail when reading its ParameterId.
                IParameterInfo cloneParameterInfo = parameterInfo.Clone() as IParameterInfo;
                group.AddParameter(cloneParameterInfo);
            }

            return group;
        }

        /// <summary>
        /// Gets the activation parameter of type <see cref="IParameterInfo"/>.
        /// </summary>
        /// <value>
        /// The activation parameter.
        /// </value>
        public IParameterInfo ActivationParameter { get; private set; }

        /// <summary>
        /// Gets the group identifier.
        /// </summary>
        public string GroupId { get; }

        /// <summary>
        /// Gets the group index.
        /// </summary>
        public uint GroupIndex { get; }

        /// <summary>
        /// Returns all parameters, sorted in order of the <see cref="IParameterInfo.ParameterIndex"/>.
        /// </summary>
        /// <returns>
        /// The parameter infos.
        /// </returns>
        public IOrderedEnumerable<IParameterInfo> GetAllParametersSortedByIndex()
        {
            // OrderBy is a stable sort, so parameters with equal ParameterIndex keep their
            // insertion order; the result is evaluated lazily and reflects parameters added later.
            return this.parameterInfos.OrderBy(parameterInfo => parameterInfo.ParameterIndex);
        }

        /// <summary>
        /// Add the specific parameter to this group..
        /// </summary>
        /// <param name="parameterInfo">The <see cref="IParameterInfo"/>.</param>
        public void AddParameter(IParameterInfo parameterInfo)
        {
            // Duplicate parameters are not rejected; the same parameter may be added more than
            // once.
            this.parameterInfos.Add(parameterInfo);
            // Must run after every add, since the activation parameter may be any parameter added
            // to the group, not only the first.
            this.SetActivationParameter(parameterInfo);
        }

        /// <summary>
        /// Sets the activation parameter of this instance to the currently added <see cref="IParameterInfo"/>.
        /// </summary>
        /// <param name="parameterInfo">The <see cref="IParameterInfo"/>.</param>
        private void SetActivationParameter(IParameterInfo parameterInfo)
        {
            // The first matching parameter wins; later matches never replace it.
            if (this.ActivationParameter != null)
            {
                return;
            }

            // The lookup runs again for every added parameter until a match is found, since the
            // result is not cached.
            string activationParameterId = this.activationParameterInfo.GetActivationParameterId(this.GroupId);

            if (string.IsNullOrEmpty(activationParameterId) == true)
            {
                return;
            }

            // The exact comparison lets literal ids with backslashes, such as "CellSpace\enabled",
            // match directly; as a regex "\e" would match the escape character instead of a
            // backslash followed by e. Pattern ids are matched unanchored at the end, so
            // "Tool1\enabled" would also match a longer id.
            if (activationParameterId == parameterInfo.ParameterId ||
                new Regex(activationParameterId).IsMatch(parameterInfo.ParameterId))
            {
                this.ActivationParameter = parameterInfo;
            }
        }
    }
}
