/*
 * Wraps a neutral CultureInfo for the import/export selection, where a null CultureInfo stands for
 * all languages. Equals and GetHashCode both go by the wrapped CultureInfo and treat two nulls as
 * equal. CompareTo puts the all-languages entry first and orders the rest by their displayed
 * native names.
 */
using System;
using System.Globalization;

using BelneVel.Common.ResourceAccess;

namespace BelneVel.SymbolTable.ImportExport
{
  public class Culture : IComparable<Culture>
  {
    private IIndexedResourceAccessor Resources;

    public Culture(IIndexedResourceAccessor resources)
    {
      this.CultureInfo = null;
      this.Resources = resources;
    }

    public Culture(CultureInfo culture, IIndexedResourceAccessor resources)
    {
      this.CultureInfo = culture;
      this.Resources = resources;
    }

    public CultureInfo CultureInfo { get; private set; }

    /// <summary>
    /// Forms the middle part of file names, for example de for German, and * for all languages,
    /// giving Symbols.*.csv.
    /// </summary>
    public string Name
    {
      get
      {
        if (this.CultureInfo != null)
        {
          return this.CultureInfo.Name;
        }
        return "*";
      }
    }

    public override bool Equals(object obj)
    {
      Culture culture = obj as Culture;
      if (culture == null)
      {
        return false;
      }
      if (this.CultureInfo == null && culture.CultureInfo == null)
      {
        return true;
      }
      if (this.CultureInfo == null || culture.CultureInfo == null)
      {
        return false;
      }
      return this.CultureInfo.Equals(culture.CultureInfo);
    }

    /// <summary>
    /// All-languages instances are equal to each other, so they share hash 0.
    /// </summary>
    public override int GetHashCode()
    {
      if (this.CultureInfo == null)
      {
        return 0;
      }
      return this.CultureInfo.GetHashCode();
    }

    public override string ToString()
    {
      if (this.CultureInfo == null)
      {
        return this.Resources.Strings["AllLanguages"];
      }
      return this.CultureInfo.NativeName;
    }

    /// <summary>
    /// A negative result for a null CultureInfo makes a sorted list start with the all-languages
    /// entry, which the view model relies on as its fallback selection.
    /// </summary>
    public int CompareTo(Culture other)
    {
      if (this.CultureInfo == null && other.CultureInfo == null)
      {
        return 0;
      }
      if (this.CultureInfo == null)
      {
        return -1;
      }
      if (other.CultureInfo == null)
      {
        return 1;
      }
      return this.ToString().CompareTo(other.ToString());
    }
  }
}
