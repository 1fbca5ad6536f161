/*
 * Keeps a string-keyed registry of IConfigAccess objects, filled through AddAccess.
 */
using System.Collections.Generic;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.VWCodeGenerator.Tech
{
    public class TechConfigAccess : ITechAccess
    {
        public TechConfigAccess()
        {
            GetConfigAccesses = new Dictionary<string, IConfigAccess>();
        }

        public Dictionary<string, IConfigAccess> GetConfigAccesses
        {
            get; private set;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the key is already registered.
        /// </summary>
        public void AddAccess(string key, IConfigAccess configAccess)
        {
            GetConfigAccesses.Add(key, configAccess);
        }
    }
}
