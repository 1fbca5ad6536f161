/*
 * Holds a fixed snapshot of component values over an original structure's layout;
 * CalculatedStructureBase.Clone builds one from the currently initialized components so later
 * reads no longer recompute them.
 */
using System;
using System.Collections.Generic;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class FixStructure : CalculatedStructureBase
    {
        private readonly IDictionary<string, object> values;

        public FixStructure(IStructure originalStructure, IDictionary<string, object> values)
            : base(originalStructure)
        {
            this.values = values ?? throw new ArgumentNullException("values");
        }


        protected override object CalculateValue(string componentName, object defaultValue)
        {
            // Components missing from the snapshot read as not initialized, and the original's
            // default value is ignored.
            if (!values.TryGetValue(componentName, out object result))
                return null;

            return result;
        }
    }
}
