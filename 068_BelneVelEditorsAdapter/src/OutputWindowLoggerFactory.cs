/*
 * Hands out one OutputWindowLogger created per factory. Both GetLogger overloads ignore the
 * category or type and return that same instance, so all callers log under one shared name.
 */
using System;


namespace BelneVel.EditorsAdapter
{
    using BelneVel.Krl2.Logging;
    using BelneVel.WorkOnline;

    /// <summary>
    /// Factory to intanziate a logger
    /// </summary>
    public class OutputWindowLoggerFactory : ILoggerFactory
    {
        private readonly OutputWindowLogger logger;

        public OutputWindowLoggerFactory()
        {
            logger = new OutputWindowLogger("BelneVel.EditorsAdapter");
        }

        /// <summary>
        /// GetLogger
        /// </summary>
        public ILogger GetLogger(string categoryName)
        {
            return this.logger;
        }

        /// <summary>
        /// GetLogger
        /// </summary>
        public ILogger GetLogger(Type type)
        {
            return this.logger;
        }
    }



}
