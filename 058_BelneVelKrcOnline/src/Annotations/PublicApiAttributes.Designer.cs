////
//  for detailed description about those attributes see
//  https://www.jetbrains.com/help/resharper/Provisional_Api_Annotations.html
////

using System;
namespace BelneVel.KrcOnline.Annotations
{
   /// <summary>
   /// Can be applied to symbols for which localization is required
   /// </summary>
   [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
   public sealed class LocalizationRequiredAttribute : Attribute
   {
      public LocalizationRequiredAttribute() : this(true)
      {
      }

      public LocalizationRequiredAttribute(bool required)
      {
         Required = required;
      }

      #pragma warning disable 1591
      [UsedImplicitly]
      public bool Required { get; private set; }
      #pragma warning restore 1591

      public override bool Equals(object obj)
      {
         var attribute = obj as LocalizationRequiredAttribute;
         return attribute != null && attribute.Required == Required;
      }

      public override int GetHashCode()
      {
         return base.GetHashCode();
      }
   }

   /// <summary>
   /// Can be applied to formatter methods
   /// </summary>
   [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
   public sealed class StringFormatMethodAttribute : Attribute
   {
      /// <summary>
      /// Initializes a new instance of the class.
      /// </summary>
      /// <param name="formatParameterName">Name of the format string parameter.</param>
      public StringFormatMethodAttribute(string formatParameterName)
      {
         FormatParameterName = formatParameterName;
      }

      #pragma warning disable 1591
      [UsedImplicitly]
      public string FormatParameterName { get; private set; }
      #pragma warning restore 1591
   }

   /// <summary>
   /// Can be applied to parameters specifying method name or whether a delegate is invoker parameter
   /// </summary>
   [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
   public sealed class InvokerParameterNameAttribute : Attribute
   {
   }

   /// <summary>
   /// Describes that parameter type should be inherited from provided base class
   /// This is temporary solution, until C# will have generic type constraints for such cases.
   /// </summary>
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
   [BaseTypeRequired (typeof (Attribute))]
   public sealed class BaseTypeRequiredAttribute : Attribute
   {
      /// <summary>
      /// BaseType parameter
      /// </summary>
      public Type[] BaseTypes { get; private set; }
      /// <summary>
      /// BaseType parameter constructor
      /// </summary>
      public BaseTypeRequiredAttribute (Type baseType)
      {
         BaseTypes = new[] { baseType };
      }
   }

   /// <summary>
   /// Marks a symbol that belongs to the public API.
   /// </summary>
   [MeansImplicitUse]
   public sealed class PublicAPIAttribute : Attribute
   {
      ///<summary>
      ///creates instance of PublicAPIAttribute
      ///</summary>
      public PublicAPIAttribute()
      {
      }
      ///<summary>
      ///creates instance of PublicAPIAttribute with some explanation
      ///</summary>
      ///<param name="comment">some explanation</param>
      public PublicAPIAttribute(string comment)
      {
      }
   }

   /// <summary>
   /// Indicates that parameter is a callback, which will be invoked before method returns
   /// </summary>
   [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
   public sealed class InstantHandleAttribute : Attribute
   {
   }

   /// <summary>
   /// Indicates that the method has no observable side effects
   /// </summary>
   [AttributeUsage(AttributeTargets.Method, Inherited = true)]
   public sealed class PureAttribute : Attribute
   {
   }
}
