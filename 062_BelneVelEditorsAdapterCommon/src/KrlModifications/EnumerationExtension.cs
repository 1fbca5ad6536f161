/*
 * A XAML markup extension that turns an enum type into an array of value/description pairs, for
 * example to use as an items source. Each description is looked up in the resource table by the
 * member's name, and the name itself is used when there is no entry. The array is built once in
 * the constructor, and every ProvideValue call returns that same instance.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System;
  using System.Linq;
  using System.Windows.Markup;

  public class EnumerationExtension : MarkupExtension
  {
    #region Fields

    private readonly EnumerationMember[] values;

    #endregion

    #region Constructors

    public EnumerationExtension(Type enumType)
    {
      if (enumType == null)
      {
        throw new ArgumentNullException(nameof(enumType));
      }

      this.EnumType = enumType;
      System.Array value = Enum.GetValues(this.EnumType);
      // Enum.GetValues throws ArgumentException for a type that is not an enum. The members keep
      // the order GetValues returns them in.
      this.values = value.Cast<object>().Select(enumValue => new EnumerationMember { Value = enumValue, Description = GetDescription(enumValue) }).ToArray();
    }

    #endregion

    #region Public Properties

    public Type EnumType { get; private set; }

    #endregion

    #region Public Methods and Operators

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this.values;
    }

    #endregion

    #region Methods

    private static string GetDescription(object enumValue)
    {
      string enumString = enumValue.ToString();
      string localised = Properties.Resources.ResourceManager.GetString(enumString);
      // A missing or empty resource entry falls back to the member name. For example, a member
      // Tool with no entry is shown as "Tool".
      if (string.IsNullOrEmpty(localised))
      {
        return enumString;
      }

      return localised;
    }

    #endregion

    public class EnumerationMember
    {
      #region Public Properties

      public string Description { get; set; }

      public object Value { get; set; }

      #endregion
    }
  }
}
