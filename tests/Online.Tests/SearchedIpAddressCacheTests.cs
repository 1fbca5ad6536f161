/*
 * Exercises the history of searched controller addresses. A configuration service reads a
 * temporary app.config and user.config, a reader/writer loads and stores the list through it, and
 * a cache holds the list up to a fixed size. Adding an address that is already present moves it to
 * the front instead of duplicating it, and the oldest entry drops once the size is passed. Saving
 * the user configuration and then loading through a new service shows that the list persists.
 */
using System;
using System.IO;
using BelneVel.CoreUtil.Cache;
using Syritia.ComponentsImpl;
using Xunit;

namespace Online.Tests
{
    /// <summary>
    /// Finding controllers: the history of searched controller addresses, kept in the
    /// user's configuration through the component framework's configuration service.
    /// </summary>
    public class SearchedIpAddressCacheTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ip-" + Guid.NewGuid().ToString("N"));

        public SearchedIpAddressCacheTests()
        {
            Directory.CreateDirectory(this.folder);
            // The service needs an app config with an empty configuration root; user.config does
            // not exist yet, which is why the first load finds no addresses.
            File.WriteAllText(this.AppConfig, "<configuration/>");
        }

        private string AppConfig => Path.Combine(this.folder, "app.config");

        private string UserConfig => Path.Combine(this.folder, "user.config");

        public void Dispose()
        {
            try { Directory.Delete(this.folder, true); } catch (IOException) { }
        }

        [Fact]
        public void NewestSearchedAddressComesFirstAndTheHistoryIsKeptToItsSize()
        {
            var service = new SyritiaConfigurationService(this.AppConfig, this.UserConfig);
            var readerWriter = new SearchedIpAddressCacheReaderWriter(service);
            var configuration = readerWriter.LoadConfigurationValues();
            Assert.Empty(configuration.SearchIpAddresses);

            // Trace with size 2: .1 gives [.1]; .2 gives [.2, .1]; .1 again gives [.1, .2]; .3
            // gives [.3, .1], and .2 falls out.
            var cache = new SearchedIpAddressCache(configuration.SearchIpAddresses, 2, readerWriter);
            foreach (var address in new[] { "127.0.0.1", "127.0.0.2", "127.0.0.1", "127.0.0.3" })
            {
                cache.Add(address);
            }

            Assert.Equal(new[] { "127.0.0.3", "127.0.0.1" }, cache.CurrentValues);

            // The user's configuration is written when the program ends; the next start reads the history.
            service.SaveUserConfiguration();
            // A new service over the same two paths, so the history must come from the saved
            // user.config and not from the first service's memory.
            var reread = new SearchedIpAddressCacheReaderWriter(new SyritiaConfigurationService(this.AppConfig, this.UserConfig)).LoadConfigurationValues();
            Assert.Equal(new[] { "127.0.0.3", "127.0.0.1" }, reread.SearchIpAddresses);
        }
    }
}
