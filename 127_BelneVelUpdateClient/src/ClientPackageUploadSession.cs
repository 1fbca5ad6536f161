using System;
using System.IO;
using BelneVel.Update.Client.Api;
using BelneVel.Update.Core;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// An upload session on the service: parts are sent in order, then the session is completed
    /// or cancelled (upload types "part", "complete" and "cancel").
    /// </summary>
    internal class ClientPackageUploadSession : IPackageUploadSession
    {
        private readonly IUpdateJobApi jobApi;

        public ClientPackageUploadSession(string id, IUpdateJobApi jobApi)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            this.jobApi = jobApi ?? throw new ArgumentNullException(nameof(jobApi));
        }

        public string Id { get; }

        public void UploadPart(Stream chunkData)
        {
            using (var memory = new MemoryStream())
            {
                chunkData.CopyTo(memory);
                jobApi.UploadPackageChunck(Id, "part", memory.ToArray());
            }
        }

        public void Complete() => jobApi.UploadPackageChunck(Id, "complete", new byte[0]);

        public void Cancel() => jobApi.UploadPackageChunck(Id, "cancel", new byte[0]);
    }
}
