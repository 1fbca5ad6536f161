/*
 * Validation exception raised when no atomizer can be obtained for a domain object. Its message
 * names the object's full runtime type, and the protected constructor lets the exception be
 * rebuilt from serialized data.
 */
namespace BelneVel.MadaConfiguration.Exceptions
{
    using System;
    using System.Runtime.Serialization;
    using CoreUtil.ExceptionHandling;
    using Atoms;
    using JetBrains.Annotations;

    public class AtomizerNotFoundException : MadaConfigException
    {
        public AtomizerNotFoundException([NotNull] INamedDomainObject domainObject) : base(ExceptionSource.Validation, $"Could not get atomizer for the domain object {domainObject.GetType().FullName}")
        {
            if (domainObject == null)
                throw new ArgumentNullException(nameof(domainObject));
        }

        protected AtomizerNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
