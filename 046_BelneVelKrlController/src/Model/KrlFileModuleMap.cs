/*
 * An immutable record that links a listed file to the SHA-1 it had when parsed and to its parsed
 * file; a refresh compares that hash to spot changed files.
 */
using BelneVel.KrlController.Core.IO;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlController.Model
{
    internal class KrlFileModuleMap
    {
        public KrlFileModuleMap(IKrlFileInfo file, string fileSha1, IKrlFile modelFile)
        {
            File = file;
            FileSha1 = fileSha1;
            ModelFile = modelFile;
        }

        public IKrlFileInfo File { get; }

        public string FileSha1 { get; }

        public IKrlFile ModelFile { get; }

        public override string ToString()
        {
            return $"File: {File}, FileSha1: {FileSha1}";
        }
    }
}
