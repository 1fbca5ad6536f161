using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class ServiceInfoModel
    {
        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string Version { get; set; }

        public List<ServiceResourceModel> Resources { get; set; }
    }
}
