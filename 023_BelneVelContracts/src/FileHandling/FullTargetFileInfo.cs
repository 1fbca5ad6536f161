using System;
using System.Runtime.Serialization;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// File system object object containing more detailed information in comparison to <see cref="TargetDirectoryInfo"/>.
    /// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
	public class FullTargetFileInfo : TargetFileInfo
	{
        /// <summary>
        /// Filename without path.
        /// </summary>
		[DataMember(Order = 1, IsRequired = true)]
		public string Name { get; set; }

        /// <summary>
        /// Indicates if file content represents a KRL module. This can be determined if datacontent extension ends with '.dat', '.src' or '.sub'.
        /// </summary>
		[DataMember(Order = 2)]
		public bool IsKrlModule { get; set; }

        /// <summary>
        /// Size, in bytes, of current file.
        /// </summary>
		[DataMember(Order = 3)]
		public long Length { get; set; }

        /// <summary>
        /// The string representing the extension from <see cref="FullName"/>. For example, for "/home/user/MyFile.txt", this property returns ".txt". 
        /// </summary>
		[DataMember(Order = 4)]
		public string Extension { get; set; }

        /// <summary>
        /// Gets time when the current file or directory was created.
        /// </summary>
		[DataMember(Order = 5)]
		public DateTime CreationTime { get; set; }

        /// <summary>
        /// Gets time the current file or directory was last accessed.
        /// </summary>
		[DataMember(Order = 6)]
		public DateTime LastAccessTime { get; set; }

        /// <summary>
        /// Gets the time when the current file or directory was last written.
        /// </summary>
		[DataMember(Order = 7)]
		public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// KRL module information. Will be null if file system object is a directory.
        /// </summary>
		[DataMember(Order = 8)]
		public ModuleInfo ModuleInfo { get; set; }

        /// <summary>
        /// File attributes. Will be null if flags within <see cref="GetFileInfosRequest"/> <see cref="IncludeFlags.Attributes"/>.
        /// </summary>
		[DataMember(Order = 9)]
		public Attributes Attributes { get; set; }

        /// <summary>
        /// Calculated md5 checksum. Will be null if flags within <see cref="GetFileInfosRequest"/> <see cref="IncludeFlags.Checksum"/>.
        /// </summary>
        [DataMember(Order = 10)]
		public string Md5Checksum { get; set; }

        /// <summary>
        /// Calculated md5 checksum over last access time, last write time and creation time. Will be null if flags within <see cref="GetFileInfosRequest"/> <see cref="IncludeFlags.SimpleChecksum"/>.
        /// </summary>
		[DataMember(Order = 11)]
		public string SimpleMd5Checksum { get; set; }
	}
}
