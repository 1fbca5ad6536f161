/*
 * Signals an unsupported catalog element version, passing an application source, one resource key
 * twice and the offending module to the base exception.
 */
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.Exceptions;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class CatalogElementVersionConflictException : MadaConfigException
  {
    public CatalogElementVersionConflictException(INamedDomainModule madaObject) : base(CoreUtil.ExceptionHandling.ExceptionSource.Application, "NotSuportedCatalogElementVersion", "NotSuportedCatalogElementVersion", madaObject)
    {
    }
  }
}
