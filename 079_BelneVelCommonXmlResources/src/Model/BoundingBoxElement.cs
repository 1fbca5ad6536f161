/*
 * Maps a bounding-box XML element whose attributes are kept as unparsed strings, with a key that
 * can be assigned only once.
 */
using System;

namespace BelneVel.Common.XmlResources.Model
{
  using System.Xml.Serialization;

  public class BoundingBoxElement : ElementBase {
    private string key;

    /// <summary>
    /// Leaves the key null so that XML deserialization can assign it later through Key.
    /// </summary>
    public BoundingBoxElement() { }

    public BoundingBoxElement(string key) {
      if (string.IsNullOrEmpty(key)) { throw new ArgumentNullException(nameof(key)); }
      this.key = key;
    }

    [XmlAttribute("key")]
    public string Key {
      get { return this.key; }
      set {
        // Once a non-empty key is stored, any further set throws, but assigning null or empty
        // leaves the key open to a later set.
        if (!string.IsNullOrEmpty(this.key)) { throw new InvalidOperationException("Attempt to change immutable property \"Key\"!"); }
        this.key = value;
      }
    }

    [XmlAttribute("width")]
    public string WidthString { get; set; }

    [XmlAttribute("height")]
    public string HeightString { get; set; }

    [XmlAttribute("fontFamily")]
    public string FontFamily { get; set; }

    [XmlAttribute("fontSize")]
    public string FontSizeString { get; set; }

    [XmlAttribute("renderer")]
    public string Renderer { get; set; }

    /// <summary>
    /// Reports non-empty whatever the attribute values are.
    /// </summary>
    public override bool IsEmpty { get { return false; } }
  }
}
