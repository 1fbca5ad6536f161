namespace BelneVel.Dtms.Interbus.Resources
{
  /// <summary>
  /// Names the embedded string table of the Interbus DTMs; the DTM base opens it by this type's full name.
  /// </summary>
  internal class InterbusDtmResources
  {
  }
}
