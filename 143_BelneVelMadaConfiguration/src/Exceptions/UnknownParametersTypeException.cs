/*
 * Validation exception for when parameter access of a given type cannot be obtained for a domain
 * object; the message names both full type names.
 */
namespace BelneVel.MadaConfiguration.Exceptions
{
    using System;
    using CoreUtil.ExceptionHandling;
    using Atoms;

    public class UnknownParametersTypeException : MadaConfigException
    {
        public UnknownParametersTypeException(INamedDomainObject domainObject, Type type) : base(ExceptionSource.Validation, $"Could not get parameters access {type.FullName} for the domain object {domainObject.GetType().FullName}")
        {
        }
    }
}
