/*
 * Marks a mapping kind that adds no data of its own.
 */
using System.Runtime.Serialization;

namespace BelneVel.ProjectGenerator.Mappings
{
    [DataContract(Namespace = "BelneVel.ProjectGenerator")]
    public class IgnoreMapping : Mapping
    {
    }
}
