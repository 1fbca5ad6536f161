using BelneVel.CoreUtil.Windows;

using BelneVel.WorkOnline.Properties;

using System;
using System.Linq.Expressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.WorkOnline.ViewModel
{
  /// <summary>
  /// Represents a message to show in a larger area than the control itself offers.
  /// </summary>
  public class MessageViewModel : NotifyPropertyChanged
  {
    private readonly ImageSource errorImage;
    private readonly ImageSource infoImage;

    private string description;
    private ImageSource image;
    private string imageType;
    private string message;

    /// <summary>
    /// Creates a message displaying an image besides some text information.
    /// </summary>
    public MessageViewModel()
    {
      // Both icons are loaded once per instance so switching the type only swaps references.
      this.errorImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Error.ico"));
      this.infoImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Information.ico"));
      // Until ImageType is set, the information icon is shown.
      this.image = this.infoImage;
    }

    /// <summary>
    /// Gets or sets the description of the message.
    /// </summary>
    public string Description
    {
      get { return this.description; }
      set
      {
        if (this.description == value) return;
        this.description = value;
        this.FirePropertyChanged(() => this.Description);
      }
    }

    /// <summary>
    /// Gets the image displayed with this message.
    /// </summary>
    public ImageSource Image
    {
      get { return this.image; }
    }

    /// <summary>
    /// Gets or sets the type of the image to show.
    /// </summary>
    public string ImageType
    {
      get
      {
        return this.imageType;
      }
      set
      {
        // Unlike the other setters there is no equality check, so Image change notification is
        // raised on every assignment, even when the value is unchanged.
        this.imageType = value;
        // A null type clears the image, so no icon is shown at all.
        if (this.imageType == null)
        {
          this.image = null;
          // Image has no setter of its own, so its change notification must be raised here
          // whenever the type changes it.
          this.FirePropertyChanged(() => this.Image);
        }
        else
        {
          // Matching ignores case, so "Error" and "ERROR" also select the error icon; any other
          // non-null value falls back to the information icon.
          if (this.imageType.ToLowerInvariant() == "error")
          {
            this.image = this.errorImage;
          }
          else
          {
            this.image = this.infoImage;
          }
          this.FirePropertyChanged(() => this.Image);
        }
      }
    }

    /// <summary>
    /// Gets or sets the message itself.
    /// </summary>
    public string Message
    {
      get { return this.message; }
      set
      {
        if (this.message == value) return;
        this.message = value;
        this.FirePropertyChanged(() => this.Message);
      }
    }
  }
}
