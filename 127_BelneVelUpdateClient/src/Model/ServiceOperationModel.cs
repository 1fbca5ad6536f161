using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class ServiceOperationModel
    {
        public string Method { get; set; }

        public string Description { get; set; }
    }
}
