/*
 * Value object that names a connection target type and its connection string. Equality and hashing
 * use only those two values, so descriptions can be compared or used as dictionary or set keys,
 * while the mutable LastActive flag is left out of both.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.WorkOnline.Connections
{
  public class ConnectionDescription
  {
    protected bool Equals(ConnectionDescription other)
    {
      return string.Equals(this.ConnectionString, other.ConnectionString) && string.Equals(this.Type, other.Type);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return this.Equals((ConnectionDescription) obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // A null connection string hashes as 0, and Type can never be null after construction. The
        // unchecked block lets the multiply by 397 wrap around instead of throwing.
        return ((this.ConnectionString != null ? this.ConnectionString.GetHashCode() : 0)*397) ^
               this.Type.GetHashCode();
      }
    }

    public ConnectionDescription([NotNull] string type, [NotNull] string connectionString)
    {
      this.Type = type ?? throw new ArgumentNullException(nameof(type));
      this.ConnectionString = connectionString;
    }

    public string ConnectionString { get; }
    public bool LastActive { get; set; }
    public string Type { get; }

    public override string ToString()
    {
      return string.Format("Type: {0}, LastActive: {1}, ConnectionString: {2}", this.Type, this.LastActive,
        this.ConnectionString);
    }
  }
}
