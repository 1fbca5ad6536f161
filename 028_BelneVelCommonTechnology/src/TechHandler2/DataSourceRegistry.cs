namespace BelneVel.Common.Technology.TechHandler2
{
    using System;

    using Microsoft.Win32;

    /// <summary>
    /// Allows access to windows registry through the <see cref="IDataAccessProvider"/> interface.
    /// </summary>
    internal class DataSourceRegistry : IDataAccessProvider
    {
        /// <summary>
        /// Ends the transaction.
        /// </summary>
        public void EndTransaction()
        {
        }

        /// <summary>
        /// Gets a value with the specified path.
        /// </summary>
        /// <param name="path">The tree path.</param>
        /// <returns>Value of the given path.</returns>
        /// <exception cref="System.InvalidOperationException">Path not valid</exception>
        public object GetValue(string path)
        {
            // The path is Root/Key.../ValueName, with at least three parts. Example:
            // "LocalMachine/Software/Name" reads value "Name" of key "Software".
            var elements = this.NormalizeAndCheckPath(path);

            RegistryKey baseRegKey = this.GetKeyFromPath(elements);
            if (baseRegKey == null)
            {
                // A missing key throws, while a missing value in an existing key returns null.
                throw new InvalidOperationException("Path not valid");
            }

            string valuename = elements[elements.Length - 1];
            return baseRegKey.GetValue(valuename);
        }

        /// <summary>
        /// Gets a value with the specified path.
        /// </summary>
        /// <typeparam name="T">Type to retrieve value of.</typeparam>
        /// <param name="path">The path.</param>
        /// <returns>Value of the given path.</returns>
        public T GetValue<T>(string path)
        {
            // A missing value gives null, which throws when T is a value type; a stored value of
            // another type throws InvalidCastException.
            return (T)this.GetValue(path);
        }

        /// <summary>
        /// Checks if the user is allowed to read from the given path.
        /// </summary>
        /// <param name="path">The path to read from.</param>
        /// <returns>True, if the user may read from the given path, otherwise false.</returns>
        public bool IsCurrentUserAllowedToRead(string path)
        {
            return true;
        }

        /// <summary>
        /// Checks if the user is allowed to write to the given path.
        /// </summary>
        /// <param name="path">The path to write to.</param>
        /// <returns>True, if the user may write to the given path, otherwise false.</returns>
        public bool IsCurrentUserAllowedToWrite(string path)
        {
            return true;
        }

        /// <summary>
        /// Indicates whether the specified value is existing.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True, if the value exists, otherwise false.</returns>
        public bool IsValueExisting(string path)
        {
            var elements = this.NormalizeAndCheckPath(path);

            RegistryKey baseRegKey = this.GetKeyFromPath(elements);
            // Both the key and the value name are checked.
            return baseRegKey != null && baseRegKey.GetValue(elements[elements.Length - 1]) != null;
        }

        /// <summary>
        /// Rolls back a transaction.
        /// </summary>
        public void RollbackTransaction()
        {
        }

        /// <summary>
        /// Sets value of the object at the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void SetValue(string path, object value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts a transaction.
        /// </summary>
        public void StartTransaction()
        {
        }

        /// <summary>
        /// Subscribes for value change. This allows the mapped class to request to be
        /// informed of any changes that need to be made at the target end
        /// </summary>
        /// <param name="path">The path to subscribe to.</param>
        /// <param name="onChangedDelegate">The on changed delegate.</param>
        /// <exception cref="System.NotSupportedException">Registry cannot be observed.</exception>
        public void SubscribeForValueChange(string path, Action<object, object> onChangedDelegate)
        {
            // Registry values cannot be watched through this source.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Allows the mapped class to stop being informed about changes at the target end
        /// </summary>
        /// <param name="path">The path to subscribe to.</param>
        /// <exception cref="System.NotSupportedException"></exception>
        public void UnSubscribeForValueChange(string path)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the root Registry-key.
        /// </summary>
        /// <param name="strings">
        /// The strings of the path, where 0 is the root.
        /// </param>
        /// <returns>
        /// The <see cref="RegistryKey"/>.
        /// </returns>
        /// <exception cref="InvalidOperationException">Start of path not known.</exception>
        private static RegistryKey GetRootKey(string[] strings)
        {
            RegistryKey result;

            switch (strings[0])
            {
                case "ClassesRoot":
                    result = Registry.ClassesRoot;
                    break;
                case "CurrentUser":
                    result = Registry.CurrentUser;
                    break;
                case "LocalMachine":
                    result = Registry.LocalMachine;
                    break;
                case "Users":
                    result = Registry.Users;
                    break;
                case "CurrentConfig":
                    result = Registry.CurrentConfig;
                    break;
                default:
                    // Root names are matched exactly and case-sensitive.
                    throw new InvalidOperationException("Start of path not known.");
            }

            return result;
        }

        /// <summary>
        /// Normalizes a path.
        /// </summary>
        /// <param name="path">The path to normalize.</param>
        /// <returns>The path splittet into elements of a registry path.</returns>
        /// <exception cref="System.InvalidOperationException">Not enought elements in path.</exception>
        private string[] NormalizeAndCheckPath(string path)
        {
            path = path.Trim(' ');
            // Blanks are trimmed before slashes, so blanks inside the slashes remain.
            path = path.Trim('/');
            var elements = path.Split('/');
            if (elements.Length < 3)
            {
                throw new InvalidOperationException("Not enought elements in path.");
            }

            return elements;
        }

        /// <summary>
        /// Gets the registry key from a path.
        /// </summary>
        /// <param name="pathElements">Path splittet into path-elements.</param>
        /// <returns>Registry key.</returns>
        private RegistryKey GetKeyFromPath(string[] pathElements)
        {
            RegistryKey result = GetRootKey(pathElements);
            string path = string.Empty;

            for (int i = 1; i < pathElements.Length - 1; ++i)
            {
                string element = pathElements[i];
                // Path.Combine joins with '\', the registry's key separator.
                path = System.IO.Path.Combine(path, element);
            }

            // The key is opened read-only, and the caller does not dispose it.
            return result.OpenSubKey(path);
        }
    }
}
