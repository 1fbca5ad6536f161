/*
 * Describes one update package by its version, download location, package format and a checksum
 * with its ChecksumType. Json.NET creates instances through the constructor marked JsonConstructor
 * and passes JSON values to its parameters by matching names, since every property except
 * DownloadUrl is get-only. DownloadUrl is the one value that can change after creation. ToString
 * joins all five values into one line, and it shows the current DownloadUrl.
 */
using Newtonsoft.Json;

namespace BelneVel.Update.Core
{
    public class UpdatePackage : IUpdatePackage
    {
        [JsonConstructor]
        public UpdatePackage(string version, string downloadUrl, string packageFormat, ChecksumType checksumType, string checksum)
        {
            Version = version;
            DownloadUrl = downloadUrl;
            PackageFormat = packageFormat;
            ChecksumType = checksumType;
            Checksum = checksum;
        }

        public string Version { get; }

        /// <summary>
        /// Settable so a session can point the package at the file server that provides it.
        /// </summary>
        public string DownloadUrl { get; set; }

        public string PackageFormat { get; }

        public ChecksumType ChecksumType { get; }

        public string Checksum { get; }

        public override string ToString()
        {
            return $"Version: {Version}, DownloadUrl: {DownloadUrl}, PackageFormat: {PackageFormat}, ChecksumType: {ChecksumType}, Checksum: {Checksum}";
        }
    }
}
