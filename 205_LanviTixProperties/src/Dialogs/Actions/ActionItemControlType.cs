/*
 * Holds the control-type strings that the dialog's template selector compares against.
 */
namespace LanviTix.Properties.Dialogs.Actions
{
  public struct ActionItemControlType
  {
    public static string SvgImageButton { get; } = "SvgImage";
    public static string TextButton { get; } = "Button";
  }
}
