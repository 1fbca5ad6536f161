using System.Windows.Media;
using System.Windows.Media.Imaging;

using BelneVel.WorkOnline.Properties;

using System;

namespace BelneVel.WorkOnline.ViewModel
{
  /// <summary>
  /// Represents the things shown about access denied, out of sync and state error.
  /// </summary>
  public class RemarksViewModels
  {
    private static RemarksViewModels accessDenied;
    private static RemarksViewModels outOfSync;
    private static RemarksViewModels stateError;

    private readonly string path;
    private ImageSource image;

    /// <summary>
    /// Leaves Text null for remarks that carry only a tooltip.
    /// </summary>
    private RemarksViewModels(string path, string toolTip)
      : this(path, toolTip, null)
    { }

    private RemarksViewModels(string path, string toolTip, string text)
    {
      this.path = path;
      this.ToolTip = toolTip;
      this.Text = text;
    }

    /// <summary>
    /// Gets the remarks for "access denied".
    /// </summary>
    public static RemarksViewModels AccessDenied
    {
      // Created on first access and then shared by every caller; the check is not locked, so
      // concurrent first calls may each build an instance.
      get { return accessDenied ?? (accessDenied = new RemarksViewModels("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Error.ico", Resources.AccessDeniedSimple, Resources.AccessDeniedSimple)); }
    }

    /// <summary>
    /// Gets the remarks for "out of sync".
    /// </summary>
    public static RemarksViewModels OutOfSync
    {
      // Out of sync has a tooltip only, so its Text stays null.
      get { return outOfSync ?? (outOfSync = new RemarksViewModels("pack://application:,,,/BelneVel.WorkOnline;component/Resources/OutOfSync.ico", Resources.OutOfSyncToolTip)); }
    }

    /// <summary>
    /// Gets the remarks for "state error".
    /// </summary>
    public static RemarksViewModels StateError
    {
      get { return stateError ?? (stateError = new RemarksViewModels("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Error.ico", Resources.ErrorInState, Resources.ErrorInState)); }
    }

    /// <summary>
    /// Gets the image belonging to the remarks.
    /// </summary>
    public ImageSource Image
    {
      // The bitmap is built on first read and cached, so an instance that is never displayed never
      // loads its icon.
      get { return this.image ?? (this.image = new BitmapImage(new Uri(this.path, UriKind.RelativeOrAbsolute))); }
    }

    /// <summary>
    /// Gets the tooltip of the remarks.
    /// </summary>
    public string ToolTip { get; private set; }

    /// <summary>
    /// Gets the text of the remarks, if any.
    /// </summary>
    public string Text { get; private set; }
  }
}
