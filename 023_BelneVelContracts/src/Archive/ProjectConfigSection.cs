/*
 * Project section of an archive content configuration, holding filter flags; the parameterless
 * constructor starts with ProjectFilterFlags.Aktive.
 */
#region Using directives

using System.Runtime.Serialization;

#endregion

namespace BelneVel.Contracts.Archive
{
    [DataContract(Namespace = "BelneVel.Contracts.Archive")]
    public class ProjectConfigSection
    {
        public ProjectConfigSection()
        {
            ProjectFilter = ProjectFilterFlags.Aktive;
        }

        public ProjectConfigSection(ProjectFilterFlags flags)
        {
            ProjectFilter = flags;
        }

        [DataMember]
        public ProjectFilterFlags ProjectFilter { get; set; }
    }
}
