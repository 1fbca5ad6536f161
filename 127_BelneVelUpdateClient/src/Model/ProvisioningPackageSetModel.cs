using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class ProvisioningPackageSetModel
    {
        public List<ProvisioningPackageModel> Packages { get; set; }

        public List<AttributeModel> Attributes { get; set; }

        public List<CredentialModel> DownloadCredentials { get; set; }
    }
}
