/*
 * Writes each variable change to a trace source (named "General" unless another name is given)
 * once per calling assembly. Seen file/variable pairs are remembered in a dictionary for the
 * logger's lifetime, so a repeated change by the same assembly is not traced again.
 */
using BelneVel.Common.Tracing;
using BelneVel.Krl.CodeGeneration;
using System;
using System.Collections.Generic;

namespace BelneVel.Krl.CodeGeneration.Logging
{
    public class KrlModelLogger
    {
        private const string DefaultTraceSourceName = "General";

        private readonly PrettyTraceSource traceSource;

        private readonly Dictionary<string, IList<string>> changedVariables = new Dictionary<string, IList<string>>();

        public KrlModelLogger() : this(DefaultTraceSourceName)
        {
        }

        public KrlModelLogger(string traceSourceName)
        {
            this.traceSource = TraceSourceFactory.GetSource(traceSourceName);
        }
        

        /// <summary>
        /// A null assembly name is ignored without tracing; the controller name is not part of the
        /// de-duplication key.
        /// </summary>
        public void WriteVariableChanged(string callingAssembly, string variableName, string filePath, string controllerName)
        {
            if(callingAssembly == null)
            {
                return;
            }
            
            if(!this.changedVariables.ContainsKey(callingAssembly))
            {
                this.changedVariables.Add(callingAssembly, new List<string>());
            }

            // The key is plain concatenation, e.g. "KRC:\R1\a.dat" + "X" gives "KRC:\R1\a.datX";
            // the same variable on another controller therefore counts as already seen.
            string variablePath = filePath + variableName;
            if(this.changedVariables[callingAssembly].Contains(variablePath))
            {
                return;
            }
            
            this.changedVariables[callingAssembly].Add(variablePath);
            // Reached only for the first sighting of this pair by this assembly.
            this.traceSource.WriteLine("Assembly {0} changed content of variable {1} in {2} on Controller {3}", callingAssembly, variableName, filePath, controllerName);
        }
    }

}
