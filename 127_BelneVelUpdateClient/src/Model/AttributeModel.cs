using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class AttributeModel
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
