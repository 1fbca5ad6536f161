/*
 * Holds a success flag and an exception for one configuration collection attempt.
 */
using System;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    public class CollectingConfigurationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }
}
