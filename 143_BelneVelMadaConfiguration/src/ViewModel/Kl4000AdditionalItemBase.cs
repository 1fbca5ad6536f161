using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Base for all additional items in the Kl4000ComposedDescriptionViewModel.
  /// </summary>
  public abstract class Kl4000AdditionalItemBase : NotifyPropertyChanged
  {
    /// <summary>
    /// Holds the item type; the property setter raises change notification only on a real change.
    /// </summary>
    private Kl4000AdditionalItemType additionalItemType;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Kl4000AdditionalItemBase"/> class.
    /// </summary>
    /// <param name="additionalItemType">The additional item type.</param>
    /// <param name="caption">The caption.</param>
    protected Kl4000AdditionalItemBase(Kl4000AdditionalItemType additionalItemType,
      LinearUnitParameterViewModelCaptions caption)
    {
      AdditionalItemType = additionalItemType;
      // Captions are fixed for the item's lifetime and are passed on unchanged to clones.
      Captions = caption;
    }

    /// <summary>
    /// Gets or sets the additional item type.
    /// </summary>
    public Kl4000AdditionalItemType AdditionalItemType
    {
      get
      {
        return additionalItemType;
      }

      set
      {
        // Assigning the same type again raises no notification.
        if (value == additionalItemType)
        {
          return;
        }

        additionalItemType = value;
        FirePropertyChanged(() => AdditionalItemType);
      }
    }

    /// <summary>
    /// Gets the captions.
    /// </summary>
    public LinearUnitParameterViewModelCaptions Captions
    {
      get;
    }
  }
}
