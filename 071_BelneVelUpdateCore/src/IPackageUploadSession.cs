/*
 * Uploads one package in parts under an Id, then ends with Complete or Cancel.
 */
using System.IO;

namespace BelneVel.Update.Core
{
    public interface IPackageUploadSession
    {
        string Id { get; }

        void UploadPart(Stream chunkData);

        void Complete();

        void Cancel();
    }
}
