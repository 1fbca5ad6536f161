using System;
using System.Diagnostics;
using System.IO;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	///     An unique identifier for the variable using the combination of a name and path.
	/// </summary>
	[DebuggerDisplay("FullName: {" + nameof(FullName) + "}")]
	public class VariableIdentifier : IEquatable<VariableIdentifier>
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="VariableIdentifier" /> with empty name and path.
		/// </summary>
		public VariableIdentifier()
			: this(string.Empty, string.Empty)
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="VariableIdentifier" /> class with an empty path.
		/// </summary>
		/// <param name="name">The name.</param>
		public VariableIdentifier(string name)
			: this(name, string.Empty)
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="VariableIdentifier" /> class.
		/// </summary>
		/// <param name="name">The name. The same like in the scope <c>$OMS_VAR_NAME</c>, e.g. "BaseData".</param>
		/// <param name="path">The path. The same like in the scope <c>$OMS_VAR_PATH</c>, e.g. "/R1/$config".</param>
		/// <exception cref="ArgumentNullException"><paramref name="name" /> is null.</exception>
		public VariableIdentifier(string name, string path)
		{
			// Null is rejected for both parts because equality and the hash code call into them
			// without null checks.
			Name = name ?? throw new ArgumentNullException(nameof(name));
			Path = path ?? throw new ArgumentNullException(nameof(path));
		}

		/// <inheritdoc />
		public bool Equals(VariableIdentifier other)
		{
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// The comparison is ordinal and case-sensitive, so "BaseData" and "basedata" under the
			// same path count as two different identifiers.
			return Name == other.Name && Path == other.Path;
		}

		/// <summary>
		///     The full name consisting of Path and Name. The same like in the scope <c>$OMS_VAR_PATH</c>, e.g.
		///     "/R1/$config/BaseData".
		/// </summary>
		public string FullName => Path.Length == 0 ? Name : Path.EndsWith("/", StringComparison.Ordinal) ? Path + Name : Path + "/" + Name;

		/// <summary>
		///     The name. The same like in the scope <c>$OMS_VAR_NAME</c>, e.g. "BaseData".
		/// </summary>
		public string Name { get; }

		/// <summary>
		///     The path. The same like in the scope <c>$OMS_VAR_PATH</c>, e.g. "/R1/$config".
		/// </summary>
		public string Path { get; }

		/// <summary>
		///     Checks the two <see cref="VariableIdentifier" />s to be equal.
		/// </summary>
		/// <param name="left">The first instance to compare.</param>
		/// <param name="right">The second instance to compare.</param>
		/// <returns><c>true</c> if the both instances are equal otherwise <c>false</c>.</returns>
		public static bool operator ==(VariableIdentifier left, VariableIdentifier right) => Equals(left, right);

		/// <summary>
		///     Checks the two <see cref="VariableIdentifier" />s to be different.
		/// </summary>
		/// <param name="left">The first instance to compare.</param>
		/// <param name="right">The second instance to compare.</param>
		/// <returns><c>true</c> if the both instances are not equal otherwise <c>false</c>.</returns>
		public static bool operator !=(VariableIdentifier left, VariableIdentifier right) => !Equals(left, right);

		public override string ToString() => "FullName: " + FullName;

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			if(obj is null)
			{
				return false;
			}

			if(ReferenceEquals(this, obj))
			{
				return true;
			}

			// The exact runtime type must match, so a derived identifier never equals a base one
			// even with equal name and path.
			if(obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((VariableIdentifier) obj);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// The product may overflow; unchecked lets it wrap instead of throwing, and mixing
			// with 397 keeps swapped name and path from hashing alike.
			unchecked
			{
				// ReSharper disable NonReadonlyMemberInGetHashCode
				return (Name.GetHashCode() * 397) ^ Path.GetHashCode();

				// ReSharper restore NonReadonlyMemberInGetHashCode
			}
		}
	}
}
