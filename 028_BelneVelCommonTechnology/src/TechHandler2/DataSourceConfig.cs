namespace BelneVel.Common.Technology.TechHandler2
{
    using System;

    /// <summary>
    /// Allows access to Config Files through the <see cref="IDataAccessProvider"/> interface.
    /// </summary>
    /// <remarks>Is not implemented yet.</remarks>
    internal class DataSourceConfig : IDataAccessProvider
    {
        /// <summary>
        /// Ends the transaction.
        /// </summary>
        /// <exception cref="System.NotImplementedException"></exception>
        public void EndTransaction()
        {
            // Every member throws, so any route to "Config" fails on use, including the
            // transaction calls.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a value with the specified path.
        /// </summary>
        /// <param name="path">The tree path.</param>
        /// <returns>Value of the given path.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object GetValue(string path)
        {
            // Reads through a "Config" route fail here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a value with the specified path.
        /// </summary>
        /// <typeparam name="T">Type to retrieve value of.</typeparam>
        /// <param name="path">The path.</param>
        /// <returns>Value of the given path.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public T GetValue<T>(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Checks if the user is allowed to read from the given path.
        /// </summary>
        /// <param name="path">The path to read from.</param>
        /// <returns>True, if the user may read from the given path, otherwise false.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool IsCurrentUserAllowedToRead(string path)
        {
            // Rights checks through a "Config" route also throw rather than deny.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Checks if the user is allowed to write to the given path.
        /// </summary>
        /// <param name="path">The path to write to.</param>
        /// <returns>True, if the user may write to the given path, otherwise false.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool IsCurrentUserAllowedToWrite(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Indicates whether the specified value is existing.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True, if the value exists, otherwise false.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public bool IsValueExisting(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Rolls back a transaction.
        /// </summary>
        /// <exception cref="System.NotImplementedException"></exception>
        public void RollbackTransaction()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets value of the object at the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="value">The value to set.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void SetValue(string path, object value)
        {
            // Writes through a "Config" route fail here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts a transaction.
        /// </summary>
        /// <exception cref="System.NotImplementedException"></exception>
        public void StartTransaction()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Subscribes for value change. This allows the mapped class to request to be
        /// informed of any changes that need to be made at the target end
        /// </summary>
        /// <param name="path">The path to subscribe to.</param>
        /// <param name="onChangedDelegate">The on changed delegate.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void SubscribeForValueChange(string path, Action<object, object> onChangedDelegate)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Allows the mapped class to stop being informed about changes at the target end
        /// </summary>
        /// <param name="path">The tree path.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void UnSubscribeForValueChange(string path)
        {
            throw new NotImplementedException();
        }
    }
}
