/*
 * Internal holder of three strings: causer identifier, causer type and dependency.
 */
namespace BelneVel.Common.OptionPackage.Validation
{
    public class DependentModification
    {
       internal string CauserIdentifier { get; set; }

       internal string CauserType { get; set; }

       internal string Dependency { get; set; }
    }
}
