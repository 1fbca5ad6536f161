/*
 * Exception type with a parameterless constructor and one that passes a message to the base
 * Exception.
 */
using System;
namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    class SimaticManagerParserException : Exception
    {
        public SimaticManagerParserException() { } 
        public SimaticManagerParserException(string message) : base(message) { } 
    }
}
