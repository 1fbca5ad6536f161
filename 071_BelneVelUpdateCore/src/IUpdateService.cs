/*
 * Entry point of the update service: it creates or starts update and provisioning jobs, looks jobs
 * up, lists installed, available and supported package kinds, and deletes jobs. Job lifecycle is
 * announced through started, finished and deleted events. Each job comes back as an IUpdateJob
 * that the caller then watches or drives.
 */
using System;
using System.Collections.Generic;
using BelneVel.Update.Core.Credentials;
using BelneVel.Update.Core.Packages;

namespace BelneVel.Update.Core
{
    public interface IUpdateService
    {
        event EventHandler<UpdateJobEventArgs> UpdateJobStarted;
        event EventHandler<UpdateJobEventArgs> UpdateJobFinished;
        event EventHandler<UpdateJobDeletedEventArgs> UpdateJobDeleted;

        IUpdateJob GetActiveUpdateJob();

        ICollection<IPackageIdentifier> GetInstalledPackages();

        ICollection<IPackageIdentifier> GetAvailablePackages();

        ICollection<string> GetSupportedPackageTypes();

        IUpdateJob GetUpdateJob(string jobId);

        /// <summary>
        /// Every filter defaults to null, so callers may pass any subset of them; state is a plain
        /// string here, not an UpdateJobState.
        /// </summary>
        IEnumerable<IUpdateJob> SearchUpdateJobs(string id = null, string state = null, string attributeKey = null, string attributeValue = null);

        IEnumerable<IUpdateJob> GetAllUpdateJobs();

        IUpdateJob CreatePackageProvisioning(IProvisioningPackageSet packageSet,
            IEnumerable<ICredential> downloadCredentials);

        IUpdateJob StartPackageProvisioning(IProvisioningPackageSet packageSet,
            IEnumerable<ICredential> downloadCredentials);

        IUpdateJob CreateUpdate(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials);

        IUpdateJob StartUpdate(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials);

        IUpdateJob CreateUpdate(IUpdateInstructionSet instructionSet);

        IUpdateJob StartUpdate(IUpdateInstructionSet instructionSet);

        void DeleteUpdateJob(string jobId);
    }
}
