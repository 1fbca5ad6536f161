/*
 * Internal contract that returns an icon, typed as object, for a named domain object.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
  using BelneVel.Atoms;

  interface IToolBaseIconProvider
  {
    object GetIcon(INamedDomainObject candidate);
  }
}
