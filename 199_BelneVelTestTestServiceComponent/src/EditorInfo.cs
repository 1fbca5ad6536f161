/*
 * Data contract for an editor's caption, document type and visibility, as returned by
 * IRemoteFrameworkService.GetCurrentEditor.
 */
using System.Runtime.Serialization;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[DataContract]
public class EditorInfo
{
  /// <summary>
  /// Leaves the strings null and Visible false.
  /// </summary>
  public EditorInfo()
  {
  }

  public EditorInfo(string caption, string documentType, bool visible)
  {
    Caption = caption;
    DocumentType = documentType;
    Visible = visible;
  }

  [DataMember]
  public string Caption { get; set; }

  [DataMember]
  public string DocumentType { get; set; }

  [DataMember]
  public bool Visible { get; set; }

  public override string ToString()
  {
    // Produces text such as "Caption: Main, DocumentType: Text, Visible: True"; null strings print
    // as empty.
    return string.Format("Caption: {0}, DocumentType: {1}, Visible: {2}", Caption, DocumentType, Visible);
  }
}
