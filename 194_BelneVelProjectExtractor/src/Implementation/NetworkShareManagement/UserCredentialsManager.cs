/*
 * Prompts on the console for a username and password, clears the console, and saves both as a
 * NetworkShareAccessData section through the configuration service. The password is passed through
 * PasswordSecurity.Encrypt first. This is the data that ConnectNetworkShare falls back to when no
 * credentials are given on the command line.
 */
using Syritia.Components;
using BelneVel.ProjectExtractor.Interfaces;

namespace BelneVel.ProjectExtractor.Implementation.NetworkShareManagement
{
    public class UserCredentialsManager : IUserCredentialsManager
    {
        private readonly ISyritiaConfigurationService configurationService;
        private readonly IConsoleWrapper consoleWrapper;

        public UserCredentialsManager(ISyritiaConfigurationService configurationService, IConsoleWrapper consoleWrapper)
        {
            this.configurationService = configurationService;
            this.consoleWrapper = consoleWrapper;
        }

        public void StoreUserCredentials()
        {
            consoleWrapper.WriteLine("Please enter user credentials to store.");
            consoleWrapper.WriteLine("Attention: The password will be visible!");

            consoleWrapper.Write("Username: ");
            var username = consoleWrapper.ReadLine();
            consoleWrapper.Write("Password: ");
            var password = consoleWrapper.ReadLine();

            // Cleared right after reading so the typed password does not stay on screen.
            consoleWrapper.Clear();

            var networkShareAccessData = new NetworkShareAccessData
            {
                Username = username,
                EncryptedPassword = PasswordSecurity.Encrypt(password)
            };

            // Writing replaces whatever the Section key held before with this username and
            // password.
            configurationService.WriteConfiguration(NetworkShareAccessData.Section, networkShareAccessData);
        }
    }
}
