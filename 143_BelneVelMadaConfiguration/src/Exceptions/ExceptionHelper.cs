/*
 * Defines configuration exceptions that keep the offending input, plus a static factory for
 * building configuration exceptions that callers then throw. The factory methods only construct
 * exceptions and never throw them. The two GetMadaConfigException overloads differ in source: the
 * first uses ExceptionSource.Undefined and wraps an inner exception, and the second uses
 * ExceptionSource.Skip and carries a resource key with format parameters.
 * MachineDataGenerateException always takes its message from the UnknownGenerateError resource and
 * passes that resource's name as its key.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using BelneVel.MadaConfiguration.Properties;

namespace BelneVel.MadaConfiguration.Exceptions
{
    /// <summary>
    /// Raised with the raw cycle-time text when it has more decimal places than allowed; the text
    /// is kept as entered and is not parsed.
    /// </summary>
    public class TestCycleTimeInvalidDecimalPlacesException : MadaConfigException
    {
        /// <summary>
        /// The unparsed cycle-time text exactly as the constructor received it.
        /// </summary>
        public string TestCycleTime { get; }

        public TestCycleTimeInvalidDecimalPlacesException(string testCycleTime)
        {
            TestCycleTime = testCycleTime;
        }
    }

    /// <summary>
    /// Raised with the raw cycle-time text when its value falls outside the allowed range.
    /// </summary>
    public class TestCycleTimeOutOfValidRangeException : MadaConfigException
    {
        public string TestCycleTime { get; }

        public TestCycleTimeOutOfValidRangeException(string testCycleTime)
        {
            TestCycleTime = testCycleTime;
        }
    }

    /// <summary>
    /// Raised for simulated axes that still have the brake test switched on; the offending axes
    /// travel with the exception.
    /// </summary>
    public class SimulatedAxesWithActivatedBrakeTestException : MadaConfigException
    {
        /// <summary>
        /// Holds the sequence reference as passed, so a lazy sequence is only enumerated when a
        /// handler reads it.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IKinematicNode> SimulatedAxesWithActivatedBrakeTest { get; }

        public SimulatedAxesWithActivatedBrakeTestException(System.Collections.Generic.IEnumerable<IKinematicNode> simulatedAxesWithActivatedBrakeTest)
        {
            SimulatedAxesWithActivatedBrakeTest = simulatedAxesWithActivatedBrakeTest;
        }
    }

    /// <summary>
    /// Wraps any failure from machine data generation behind one fixed, resource-based message,
    /// with the original error kept as the inner exception.
    /// </summary>
    public class MachineDataGenerateException : MadaConfigException
    {
        /// <summary>
        /// The null argument passed to the base sits between the resource key and the inner
        /// exception.
        /// </summary>
        public MachineDataGenerateException(Exception innerException)
            : base(ExceptionSource.Undefined, Resources.UnknownGenerateError, nameof(Resources.UnknownGenerateError), null, innerException)
        {
        }
    }

    public static class ExceptionHelper
    {
        /// <summary>
        /// Returns exception.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="innerException">Inner Exception.</param>
        /// <returns>Returns exception.</returns>
        [NotNull]
        public static MadaConfigException GetMadaConfigException(string message, Exception innerException)
        {
            // Undefined source, with the caller's message and the inner error kept for diagnosis.
            return new MadaConfigException(ExceptionSource.Undefined, message, innerException);
        }

        /// <summary>
        /// Returns exception.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="key">Resource key.</param>
        /// <param name="parameters">Parameters.</param>
        /// <returns>Returns exception.</returns>
        [NotNull]
        public static MadaConfigException GetMadaConfigException(string message, string key, params object[] parameters)
        {
            // Skip source; the key and parameters are passed on so the message can be tied to a
            // resource entry and its format values.
            return new MadaConfigException(ExceptionSource.Skip, message, key, parameters);
        }

        /// <summary>
        /// Returns exception.
        /// </summary>
        /// <param name="innerException">Inner Exception.</param>
        /// <returns>Returns exception.</returns>
        public static MachineDataGenerateException GetMachineDataGenerateException(Exception innerException)
        {
            // The only way this factory creates the generate exception, so every such error
            // carries the UnknownGenerateError message.
            return new MachineDataGenerateException(innerException);
        }

        /// <summary>
        /// Returns exception.
        /// </summary>
        /// <param name="domainObject">Domain object whith error.</param>
        /// <returns>Returns exception.</returns>
        [NotNull]
        public static AtomizerNotFoundException GetNoAtomizerFoundException(INamedDomainObject domainObject)
        {
            // The domain object is handed to the exception, so it names the object that had no
            // atomizer.
            return new AtomizerNotFoundException(domainObject);
        }

        /// <summary>
        /// Returns exception.
        /// </summary>
        /// <param name="domainObject">Domain object whith error.</param>
        /// <param name="type">The unknown type.</param>
        /// <returns>Returns exception.</returns>
        [NotNull]
        public static UnknownParametersTypeException GetUnknownParametersTypeException(INamedDomainObject domainObject, Type type)
        {
            // Keeps both the domain object and the type that could not be handled.
            return new UnknownParametersTypeException(domainObject, type);
        }

        /// <summary>
        /// Returns exception.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="type">The searched type.</param>
        /// <returns>Returns exception.</returns>
        [NotNull]
        public static InformationNotFoundException GetInformationNotFoundException(string identifier, Type type)
        {
            // The identifier and the searched type both go into the exception's message text.
            return new InformationNotFoundException(identifier, type);
        }
    }
}
