using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class CredentialModel
    {
        public string AuthenticationType { get; set; }

        public string BaseUrl { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }
    }
}
