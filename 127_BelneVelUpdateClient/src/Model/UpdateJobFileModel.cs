using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class UpdateJobFileModel
    {
        public string Name { get; set; }

        public string ActionId { get; set; }
    }
}
