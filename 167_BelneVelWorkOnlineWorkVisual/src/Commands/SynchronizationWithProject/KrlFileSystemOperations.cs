/*
 * Presents a KRL file system as an ordinary disk-style file API by rewriting paths between an
 * external root and the KRL root. Incoming paths are translated by Normalize, which maps both the
 * external root and its "\KRC" subfolder onto the KRL root. Outgoing paths from listings and
 * events are always rewritten onto the "\KRC" form. KRL file events are forwarded as
 * FileSystemEventArgs only while EnableRaisingEvents is true, which also decides whether the four
 * KRL handlers are attached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2.Io;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Repository;

namespace BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject
{
    public class KrlFileSystemOperations : IFileSystemOperations, ICustomizedFileSystemWatcher
    {
        private readonly string externalRootPath;
        private readonly string externalRootPathWithKrc;
        private readonly string internalRootPath;
        private readonly IKrlFileSystem krlFileSystem;
        private bool enableRaisingEvents;

        public KrlFileSystemOperations(IKrlFileSystem krlFileSystem, string externalRootPath)
        {
            this.krlFileSystem = krlFileSystem;
            this.externalRootPath = externalRootPath;
            this.internalRootPath = krlFileSystem.Root.FullPath;
            // Every path handed back to callers is rooted here, so consumers see KRL content under
            // a KRC subfolder of the external root.
            externalRootPathWithKrc = this.externalRootPath + "\\KRC";
        }

        public event EventHandler<FileSystemEventArgs> FileSystemEvent;

        public bool EnableRaisingEvents
        {
            get
            {
                return enableRaisingEvents;
            }
            set
            {
                // Returning on an unchanged value keeps the handlers from being attached twice or
                // detached when they were never attached.
                if (enableRaisingEvents == value)
                {
                    return;
                }
                enableRaisingEvents = value;
                SubscribeEvents(enableRaisingEvents);

            }
        }

        private void SubscribeEvents(bool subscribe)
        {
            if (subscribe)
            {
                krlFileSystem.FileChanged += OnKrlFileChanged;
                krlFileSystem.FileCreated += OnKrlFileCreated;
                krlFileSystem.FileDeleted += OnKrlFileDeleted;
                krlFileSystem.FileMoved += OnKrlFileMoved;
            }
            else
            {
                krlFileSystem.FileChanged -= OnKrlFileChanged;
                krlFileSystem.FileCreated -= OnKrlFileCreated;
                krlFileSystem.FileDeleted -= OnKrlFileDeleted;
                krlFileSystem.FileMoved -= OnKrlFileMoved;
            }
        }

        private void OnKrlFileMoved(object sender, KrlFileMovedEventArgs e)
        {
            // Copying the delegate once means both notifications of a move go to the same set of
            // subscribers.
            EventHandler<FileSystemEventArgs> tmp = FileSystemEvent;            
            // A move is reported as a Deleted event that uses the translated e.OldPath as its
            // directory, followed by a Created event in the file's new parent directory.
            tmp?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.Deleted, e.OldPath.Replace(internalRootPath, externalRootPathWithKrc), e.File.Name));
            tmp?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.Created, e.File.Parent.FullPath.Replace(internalRootPath, externalRootPathWithKrc), e.File.Name));
        }

        private void OnKrlFileDeleted(object sender, KrlFileEventArgs e)
        {
            // The event's directory is the translated parent folder and its name is the file name,
            // so FileSystemEventArgs combines them into the external full path.
            FileSystemEvent?.Invoke(
                this,
                new FileSystemEventArgs(WatcherChangeTypes.Deleted, e.File.Parent.FullPath.Replace(internalRootPath, externalRootPathWithKrc), e.File.Name));
        }

        private void OnKrlFileCreated(object sender, KrlFileEventArgs e)
        {
            FileSystemEvent?.Invoke(
                this,
                new FileSystemEventArgs(WatcherChangeTypes.Created, e.File.Parent.FullPath.Replace(internalRootPath, externalRootPathWithKrc), e.File.Name));
        }

        private void OnKrlFileChanged(object sender, KrlFileEventArgs e)
        {
            FileSystemEvent?.Invoke(
                this,
                new FileSystemEventArgs(WatcherChangeTypes.Changed, e.File.Parent.FullPath.Replace(internalRootPath, externalRootPathWithKrc), e.File.Name));
        }

        #region ICustomizedFileSystemWatcher

        /// <summary>
        /// Watch consumers see the KRC-suffixed root, which matches the paths carried by the
        /// forwarded events.
        /// </summary>
        public string ObservedPath => externalRootPathWithKrc;

        /// <summary>
        /// Operations are never reported as pending, so callers waiting on this watcher do not
        /// block.
        /// </summary>
        public bool IsBusy()
        {
            return false;
        }

        public bool WaitWhileBusy()
        {
            // Returns false at once without waiting.
            return false;
        }

        #endregion

        #region IFileSystemOperations

        public void CreateDirectory(string path)
        {
            string normalized = Normalize(path);
            krlFileSystem.Root.CreateDirectory(normalized);
        }

        public void DirectoryDelete(string path, bool recursive)
        {
            string normalized = Normalize(path);
            krlFileSystem.Root.DeleteDirectory(normalized);
        }

        public bool DirectoryExists(string path)
        {
            // The bare external root counts as existing, compared case-insensitively, without
            // asking the KRL file system.
            if (externalRootPath.Equals(path, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            string normalized = Normalize(path);
            // A directory exists exactly when the KRL root can resolve it.
            return krlFileSystem.Root.GetDirectory(normalized) is not null;
        }

        public void DirectoryMove(string source, string destination)
        {
        }

        public Stream FileCreate(string path)
        {
            string normalized = Normalize(path);
            // The returned write stream belongs to the caller, who must dispose it.
            return krlFileSystem.Root.CreateFile(normalized).OpenWrite();
        }

        public void FileDelete(string path)
        {
            string normalized = Normalize(path);
            krlFileSystem.Root.DeleteFile(normalized);
        }

        public bool FileExists(string path)
        {
            string normalized = Normalize(path);
            IKrlFile file = krlFileSystem.Root.GetFile(normalized);
            // A resolved file object is not enough on its own; its Exists flag must also be true.
            return file is not null && file.Exists;
        }

        public void FileMove(string source, string destination)
        {
        }

        public Stream FileOpenRead(string path)
        {
            string normalized = Normalize(path);
            // The file must already exist: the result of GetFile is used without a null check.
            return krlFileSystem.Root.GetFile(normalized).OpenRead();
        }

        public Stream FileOpenWrite(string path)
        {
            string normalized = Normalize(path);
            return krlFileSystem.Root.GetFile(normalized).OpenWrite();
        }

        public IEnumerable<string> GetAccessibleDirectories(string path, bool recursive = false)
        {
            // Since IsAccessible treats every path as accessible, the accessible listings are the
            // same as the plain ones.
            return GetDirectories(path, recursive);
        }

        public IEnumerable<string> GetAccessibleFiles(string path, bool recursive = false)
        {
            return GetFiles(path, recursive);
        }

        public IEnumerable<string> GetDirectories(string path, bool recursive = false)
        {
            string normalized = Normalize(path);
            // A recursive call walks the whole subtree through GetAllDirectories, otherwise only
            // direct children are listed; either way the results are mapped back to the external
            // KRC form.
            return (recursive
                ? KrlFileSystemExtensions.GetAllDirectories(krlFileSystem.Root.GetDirectory(normalized))
                : krlFileSystem.Root.GetDirectory(normalized).Directories)
                .Select(d => d.FullPath.Replace(internalRootPath, externalRootPathWithKrc));
        }

        public IEnumerable<string> GetFiles(string path, bool recursive = false)
        {
            string normalized = Normalize(path);
            return (recursive
                ? KrlFileSystemExtensions.GetAllFiles(krlFileSystem.Root.GetDirectory(normalized))
                : krlFileSystem.Root.GetDirectory(normalized).Files)
                .Select(f => f.FullPath.Replace(internalRootPath, externalRootPathWithKrc));
        }

        public bool IsAccessible(string fullPath)
        {
            return true;
        }

        public bool IsDirectoryEmpty(string fullPath)
        {
            // A directory counts as empty when its whole subtree has no files, even if it still
            // contains subfolders.
            return !GetFiles(fullPath, true).Any();
        }       

        private string Normalize(string path)
        {
            // The KRC form is tested first because the external root is a prefix of it. With
            // external root C:\P and KRL root X:, C:\P\KRC\R1 becomes X:\R1. Replacing only C:\P
            // would give X:\KRC\R1 instead.
            if (path.Contains(externalRootPathWithKrc))
            {
                return path.Replace(externalRootPathWithKrc, internalRootPath);
            }
            return path.Replace(externalRootPath, internalRootPath);
        }

        #endregion
    }
}
