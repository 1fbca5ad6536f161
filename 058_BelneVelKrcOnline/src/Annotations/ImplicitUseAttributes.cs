using System;

namespace BelneVel.KrcOnline.Annotations
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class UsedImplicitlyAttribute : Attribute
  {
    public UsedImplicitlyAttribute() { }

    public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags) { UseKindFlags = useKindFlags; }

    public ImplicitUseKindFlags UseKindFlags { get; }
  }

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.GenericParameter)]
  public sealed class MeansImplicitUseAttribute : Attribute
  {
    public MeansImplicitUseAttribute() { }

    public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags) { UseKindFlags = useKindFlags; }

    public ImplicitUseKindFlags UseKindFlags { get; }
  }

  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
  public class PathReferenceAttribute : Attribute { }
}
