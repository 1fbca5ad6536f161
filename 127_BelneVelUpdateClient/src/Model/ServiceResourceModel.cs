using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class ServiceResourceModel
    {
        public string Name { get; set; }

        public List<ServiceOperationModel> Operations { get; set; }
    }
}
