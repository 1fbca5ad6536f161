/*
 * Identifies a rollout target by its immutable address and carries a server name and credentials
 * that can be changed and bound. Equality, hashing and the == operators all compare the address
 * ignoring case, so an info works as a dictionary or set key even while its other properties
 * change. Set raises notifications for the edited property and for the computed DisplayName or
 * HasCredentials that depends on it.
 */
using System;
using System.ComponentModel;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Address and credentials of a rollout target. Two infos are equal when their addresses are
    /// equal, ignoring case.
    /// </summary>
    public class TargetConnectionInfo : INotifyPropertyChanged, IEquatable<TargetConnectionInfo>
    {
        private string password;
        private string serverName;
        private string username;

        public TargetConnectionInfo(string address)
        {
            // Address can never be null, so equality and hashing never meet a null address.
            Address = address ?? throw new ArgumentNullException(nameof(address));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Address { get; }

        public string ServerName
        {
            get { return serverName; }
            set { Set(ref serverName, value, nameof(ServerName)); }
        }

        /// <summary>
        /// "Name (Address)" when a server name is known, otherwise the address.
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(ServerName) ? Address : $"{ServerName} ({Address})";

        public string Username
        {
            get { return username; }
            set { Set(ref username, value, nameof(Username)); }
        }

        public string Password
        {
            get { return password; }
            set { Set(ref password, value, nameof(Password)); }
        }

        public bool Equals(TargetConnectionInfo other)
        {
            // Server name and credentials take no part: "Robot1" and "ROBOT1" with different
            // passwords are equal.
            return !(other is null) && string.Equals(Address, other.Address, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj) => Equals(obj as TargetConnectionInfo);

        /// <summary>
        /// Agrees with Equals, because the case-insensitive hash gives both spellings the same
        /// value.
        /// </summary>
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Address);

        /// <summary>
        /// When left is null, the result is true only if right is also null; otherwise it defers to
        /// Equals, which handles a null right.
        /// </summary>
        public static bool operator ==(TargetConnectionInfo left, TargetConnectionInfo right) => left?.Equals(right) ?? right is null;

        public static bool operator !=(TargetConnectionInfo left, TargetConnectionInfo right) => !(left == right);

        public override string ToString() => DisplayName;

        /// <summary>
        /// Gets a value indicating whether a user name or a password is set for the target.
        /// </summary>
        public bool HasCredentials => !string.IsNullOrEmpty(Username) || !string.IsNullOrEmpty(Password);

        private void Set(ref string field, string value, string propertyName)
        {
            // Compares with ordinal string equality, so a change in case alone still raises a
            // notification.
            if (field == value) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            // DisplayName and HasCredentials have no setters, so their notifications are raised
            // here whenever a property they read changes. For example, setting ServerName "Line A"
            // on address "robot1" announces DisplayName, which then reads "Line A (robot1)".
            if (propertyName == nameof(ServerName)) PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayName)));
            if (propertyName == nameof(Username) || propertyName == nameof(Password)) PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasCredentials)));
        }
    }
}
