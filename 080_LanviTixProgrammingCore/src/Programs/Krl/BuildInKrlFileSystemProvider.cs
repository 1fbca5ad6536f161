/*
 * Hands out one PropertyContainerKrlFileSystem per robot executor and caches it, so repeated calls
 * share one instance and its pending-change state. CloseFileSystem drops the cache entry and
 * disposes the instance. The next request then rebuilds the file system from the executor's stored
 * property.
 */
using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Execution;
using BelneVel.Krl2.Io;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Krl
{
    internal class BuildInKrlFileSystemProvider : IKrlFileSystemProvider
    {
        private readonly IApplication application;
        private readonly Dictionary<IKrlRobotExecutor, IKrlFileSystem> cached;

        public BuildInKrlFileSystemProvider(IApplication application)
        {
            this.application = application;
            cached = new Dictionary<IKrlRobotExecutor, IKrlFileSystem>();
        }

        public IKrlFileSystem CreateKrlFileSystem(IKrlRobotExecutor krlExecutor)
        {
            if (krlExecutor == null)
            {
                throw new ArgumentNullException(nameof(krlExecutor));
            }

            if (cached.TryGetValue(krlExecutor, out var cachedKrlFileSystem))
            {
                return cachedKrlFileSystem;
            }

            // The executor must also be an IPropertyContainer, or the cast throws
            // InvalidCastException.
            var fileSystem = new PropertyContainerKrlFileSystem(application, (IPropertyContainer)krlExecutor);
            cached.Add(krlExecutor, fileSystem);
            return fileSystem;
        }

        public void CloseFileSystem(IKrlFileSystem krlFileSystem)
        {
            // The entry is found by value. The loop breaks right after Remove, so the enumerator
            // never advances over the changed dictionary. The file system is disposed even if it
            // was never cached.
            foreach (var entry in cached)
            {
                if (entry.Value == krlFileSystem)
                {
                    cached.Remove(entry.Key);
                    break;
                }
            }

            krlFileSystem.Dispose();
        }
    }
}
