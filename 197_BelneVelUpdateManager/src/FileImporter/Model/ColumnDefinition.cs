using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    /// <summary>
    /// A value of a target that an imported file can hold (address, name, user name, password) and the index of
    /// the file's column that holds it; an index below zero means the file does not hold it. Two definitions of
    /// the same value are equal whatever their index.
    /// </summary>
    public sealed class ColumnDefinition : IEquatable<ColumnDefinition>
    {
        public const string Address = "Address";
        public const string ServerName = "ServerName";
        public const string Username = "Username";
        public const string Password = "Password";

        private static readonly string[] KnownNames = { Address, ServerName, Username, Password };

        private ColumnDefinition(string name, int index)
        {
            Name = name;
            Index = index;
        }

        public string Name { get; }

        /// <summary>
        /// Index of the file's column, or -1 while no column is assigned.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// The name the import dialog shows.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (Name)
                {
                    case Address:
                        return CommonResources.UpdateManager_ColumnNames_Address;
                    case ServerName:
                        return CommonResources.UpdateManager_ColumnNames_ServerName;
                    case Username:
                        return CommonResources.UpdateManager_ColumnNames_Username;
                    default:
                        return CommonResources.UpdateManager_ColumnNames_Password;
                }
            }
        }

        /// <summary>
        /// A new, unassigned definition of the value <paramref name="name"/>, or null when no such value is known.
        /// </summary>
        public static ColumnDefinition FromName(string name) =>
            KnownNames.Contains(name) ? new ColumnDefinition(name, -1) : null;

        /// <summary>
        /// New, unassigned definitions of every known value, the address first.
        /// </summary>
        public static IEnumerable<ColumnDefinition> GetAllKnowColumns() => KnownNames.Select(n => new ColumnDefinition(n, -1));

        public bool Equals(ColumnDefinition other) => other != null && other.Name == Name;

        public override bool Equals(object obj) => Equals(obj as ColumnDefinition);

        public override int GetHashCode() => Name.GetHashCode();

        public override string ToString() => DisplayName;
    }
}
