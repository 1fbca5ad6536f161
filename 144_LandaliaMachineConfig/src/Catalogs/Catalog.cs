/*
 * Defines the contracts that every catalog shares. Each catalog exposes an information record
 * holding its type, a version string and string metadata. The builder interfaces add a settable
 * version, metadata they can change, and Save overloads for a stream, a file path or a zip
 * archive. The files catalog addresses its content by a string id: Add returns a reference to the
 * new entry, and a lookup returns a stream or the file data.
 */
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Landalia.MachineConfig.Catalogs
{
    public enum CatalogType
    {
        /// <summary>
        /// Zero-valued member, so an unset CatalogType reads as Unknown.
        /// </summary>
        Unknown,
        Machines,
        Motors,
        Files,
        Components,
        Supplies
    }


    public interface IBuilder<T>
    {
        T Build();
    }

    public interface ICatalog
    {
        ICatalogInformation CatalogInformation { get; }
    }


    public interface ICatalogInformation
    {
        CatalogType Type { get; }

        string Version { get; }

        Dictionary<string, string> MetaData { get; }
    }


    public interface ICatalogBuilder : ICatalog
    {
        string CatalogVersion { get; set; }

        Dictionary<string, string> MetaData { get; }
    }


    public interface IFilesCatalog : ICatalog
    {
        IEnumerable<FileReference> GetAllFiles();

        bool Exists(string fileId);

        Stream Open(string fileId);

        FileData GetFile(string fileId);
    }


    public interface IFilesCatalogBuilder : IFilesCatalog, ICatalogBuilder, IDisposable
    {
        FileReference Add(string name, Func<Stream> openFunc);

        FileReference Add(string name, byte[] bytes);

        void Save(Stream stream);

        void Save(string filePath);

        void Save(ZipArchive zipArchive);
    }
}
