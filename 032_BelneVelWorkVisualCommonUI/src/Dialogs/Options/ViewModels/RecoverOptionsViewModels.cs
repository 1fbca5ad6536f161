namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  using System.Collections.ObjectModel;
  using System.Windows.Media;

  public class RecoverOptionsOptionAdapter
  {
    public ImageSource ImageSource { get; set; }

    public string OptionIdentifier { get; set; }
  }


  public class RecoverOptionsWorkVisualVersionAdapter
  {
    public RecoverOptionsWorkVisualVersionAdapter()
    {
      // Options starts as an empty collection rather than null. Its public setter can still
      // replace it, and a null value would make OptionCount throw.
      this.Options = new ObservableCollection<RecoverOptionsOptionAdapter>();
    }

    /// <summary>
    /// Gets the number of options inside the <see cref="Options" /> collection.
    /// </summary>
    public int OptionCount => this.Options.Count;

    /// <summary>
    /// Gets or sets the <see cref="RecoverOptionsOptionAdapter"/>s contained in this work visual.
    /// </summary>
    public ObservableCollection<RecoverOptionsOptionAdapter> Options { get; set; }

    public string WorkVisualIdentifier { get; set; }
  }
}
