using System;

namespace JetBrains.Annotations
{
  /// <summary>
  /// Indicates that the value of the marked element can never be <c>null</c>
  /// </summary>
  /// <example><code>
  /// [NotNull] public object Foo() {
  ///   return null; // Warning: Possible 'null' assignment
  /// }
  /// </code></example>
  [AttributeUsage(
    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
  [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
  [MeansImplicitUse(ImplicitUseTargetFlags.Default | ImplicitUseTargetFlags.WithMembers)]
  internal sealed class NotNullAttribute : Attribute { }

  /// <summary>
  /// Indiciates that the marked symbol is used implicitly (e.g. via reflection, in external library), 
  /// so this symbol will not be marked as unused (as well as by other usage inspections)
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  [MeansImplicitUse]
  internal sealed class UsedImplicitlyAttribute : Attribute
  {
    /// <summary>
    /// Each shorter constructor forwards to the two-argument one, filling the omitted flags with
    /// Default.
    /// </summary>
    public UsedImplicitlyAttribute()
      : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) { }

    public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags)
      : this(useKindFlags, ImplicitUseTargetFlags.Default) { }

    public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
      : this(ImplicitUseKindFlags.Default, targetFlags) { }

    /// <summary>
    /// Flags are set only here; the private setters keep them fixed after construction.
    /// </summary>
    public UsedImplicitlyAttribute(
      ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
    {
      UseKindFlags = useKindFlags;
      TargetFlags = targetFlags;
    }

    public ImplicitUseKindFlags UseKindFlags { get; private set; }
    public ImplicitUseTargetFlags TargetFlags { get; private set; }
  }

  /// <summary>
  /// Specify what is considered to be used implicitly when marked
  /// with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>
  /// </summary>
  [Flags]
  internal enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default refers to Itself, defined below; enum members may be referenced before declaration.
    /// </summary>
    Default = Itself,
    Itself = 1,

    /// <summary>Members of entity marked with attribute are considered used</summary>
    Members = 2,

    /// <summary>
    /// WithMembers equals 3, the bitwise union of Itself (1) and Members (2).
    /// </summary>
    WithMembers = Itself | Members
  }

  /// <summary>
  /// Specify the details of implicitly used symbol when it is marked
  /// with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>
  /// </summary>
  [Flags]
  internal enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default equals 7, the union of Access (1), Assign (2) and
    /// InstantiatedWithFixedConstructorSignature (4).
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary>Only entity marked with attribute considered used</summary>
    Access = 1,

    /// <summary>Indicates implicit assignment to a member</summary>
    Assign = 2,

    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,

    /// <summary>Indicates implicit instantiation of a type</summary>
    InstantiatedNoFixedConstructorSignature = 8,
  }

  /// <summary>
  /// Specify what is considered to be used implicitly 
  /// when marked with <see cref="MeansImplicitUseAttribute"/> or <see cref="UsedImplicitlyAttribute"/>
  /// </summary>
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class MeansImplicitUseAttribute : Attribute
  {
    public MeansImplicitUseAttribute()
      : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default) { }

    /// <summary>
    /// NotNull on a value-type enum parameter has no effect on nullability, since an enum cannot be
    /// null.
    /// </summary>
    public MeansImplicitUseAttribute([NotNull] ImplicitUseKindFlags useKindFlags)
      : this(useKindFlags, ImplicitUseTargetFlags.Default) { }

    public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags)
      : this(ImplicitUseKindFlags.Default, targetFlags) { }

    /// <summary>
    /// All other constructors of this attribute funnel into this one.
    /// </summary>
    public MeansImplicitUseAttribute(
      ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
    {
      UseKindFlags = useKindFlags;
      TargetFlags = targetFlags;
    }

    /// <summary>
    /// UsedImplicitly keeps these getters from being reported as unused.
    /// </summary>
    [UsedImplicitly] public ImplicitUseKindFlags UseKindFlags { get; private set; }
    [UsedImplicitly] public ImplicitUseTargetFlags TargetFlags { get; private set; }
  }

  /// <summary>
  /// Specifies assertion type. If the assertion method argument satisfies the condition, 
  /// then the execution continues. Otherwise, execution is assumed to be halted
  /// </summary>
  internal enum AssertionConditionType
  {
    /// <summary>Marked parameter should be evaluated to true</summary>
    IS_TRUE = 0,

    /// <summary>Marked parameter should be evaluated to false</summary>
    IS_FALSE = 1,

    /// <summary>Marked parameter should be evaluated to null value</summary>
    IS_NULL = 2,

    /// <summary>Marked parameter should be evaluated to not null value</summary>
    IS_NOT_NULL = 3,
  }

  /// <summary>
  /// Specifies how a collection is accessed
  /// </summary>
  [Flags]
  internal enum CollectionAccessType
  {
    /// <summary>Collection is not accessed</summary>
    None = 0,

    /// <summary>Collection content is read</summary>
    Read = 1,

    /// <summary>Existing content of the collection is modified</summary>
    ModifyExistingContent = 2,

    /// <summary>Content is added to the collection</summary>
    UpdatedContent = ModifyExistingContent | 4
  }
}
