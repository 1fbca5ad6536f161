/*
 * Plain data holder for one controller file: path and name, extension, size, checksum, a
 * KRL-module flag and creation, access and write times.
 */
using System;

namespace LanviTix.ProgrammingCore.Online
{
    public class ControllerFileInfo
    {
        public string FullName { get; set; }

        public string Md5Checksum { get; set; }

        public long Length { get; set; }

        public string Name { get; set; }

        public bool IsKrlModule { get; set; }

        public string Extension { get; set; }

        public DateTime CreationTime { get; set; }

        public DateTime LastAccessTime { get; set; }

        public DateTime LastWriteTime { get; set; }
    }
}
