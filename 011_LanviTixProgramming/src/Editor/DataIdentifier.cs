namespace LanviTix.Programming.Editor
{
   using System;
    using System.Runtime.Serialization;
    using System.IO;

   /// <summary>
   ///    Defines a KRL data identifier by name and path.
   /// </summary>
   /// <remarks>
   ///    The comparison is case-insensitive, that means DATA and data are identical.
   /// </remarks>
   public class DataIdentifier : IEquatable<DataIdentifier>
   {
      /// <summary>
      /// Both parts default to empty, which gives FullName an empty string.
      /// </summary>
      public DataIdentifier()
         : this(string.Empty, string.Empty)
      {
      }

      public DataIdentifier(string name)
         : this(name, string.Empty)
      {
      }

      /// <summary>
      /// Null is rejected so that Equals and GetHashCode can pass the strings on without a null
      /// check; the setters, though, still accept null later.
      /// </summary>
      public DataIdentifier(string name, string path)
      {
         Name = name ?? throw new ArgumentNullException("name");
         Path = path ?? throw new ArgumentNullException("path");
      }

      #region IEquatable<DataIdentifier> Members

      /// <summary>
      /// Indicates whether the current object is equal to another object of the same type.
      /// </summary>
      /// <returns>
      /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
      /// </returns>
      /// <param name="other">An object to compare with this object.</param>
      public bool Equals(DataIdentifier other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // Comparison ignores case in the invariant culture, in line with GetHashCode, so "DATA"
         // in "/R1/A" equals "data" in "/r1/a".
         return string.Equals(Name, other.Name, StringComparison.InvariantCultureIgnoreCase) 
            && string.Equals(Path, other.Path, StringComparison.InvariantCultureIgnoreCase);
      }

      #endregion

      /// <summary>
      ///   Gets the full qualified name that points to this data e.g. /R1/A3[]).
      /// </summary>
      public string FullName => string.IsNullOrEmpty(Path) || Path.EndsWith("/", StringComparison.Ordinal) ? Path + Name : Path + "/" + Name;

      /// <summary>
      /// DataMember is only honoured for DataContract serialization if the class has DataContract;
      /// with no such attribute here, every public member is serialized.
      /// </summary>
      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public string Path { get; set; }

      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         if (ReferenceEquals(this, obj))
         {
            return true;
         }
         
         // An exact type check, so a derived type never equals a base instance, keeping Equals
         // symmetric.
         if (obj.GetType() != GetType())
         {
            return false;
         }

         return Equals((DataIdentifier)obj);
      }

      /// <summary>
      /// Mutable keys: changing Name or Path after the object goes into a hash set or dictionary
      /// makes it unfindable. For example, the hash is hash(Name)*397 XOR hash(Path), both ignoring
      /// case.
      /// </summary>
      public override int GetHashCode()
      {
         // ReSharper disable NonReadonlyMemberInGetHashCode
         return (StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name) * 397) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(Path);
         // ReSharper restore NonReadonlyMemberInGetHashCode
      }

      public override string ToString()
      {
         return FullName;
      }
   }
}
