/*
 * Plain data holder that the facade fills from the service's file listings, with FullName already
 * collapsed through the mirrors.
 */
using System;
using BelneVel.Contracts.FileHandling;

namespace BelneVel.OnlineServicesFacade
{
    public class RemoteFileInfo
    {
        public Attributes Attributes { get; set; }
        public DateTime CreationTime { get; set; }
        public string Extension { get; set; }
        public string FullName { get; set; }
        public bool IsKrlModule { get; set; }
        /// <summary>
        /// Holds the service's SimpleMd5Checksum value.
        /// </summary>
        public string SimpleChecksum { get; set; }
        public DateTime LastAccessTime { get; set; }
        public DateTime LastWriteTime { get; set; }
        public long Length { get; set; }
        public string Md5Checksum { get; set; }
        public ModuleInfo ModuleInfo { get; set; }
        public string Name { get; set; }
    }
}
