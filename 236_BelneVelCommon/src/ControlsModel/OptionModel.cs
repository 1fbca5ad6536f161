using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.Common.ControlsModel.OptionModel
{
   /// <summary>
   /// One option of an option group (a button that can be selected). When the option is selected and it belongs to an
   /// exclusive group, the other options of the group are deselected.
   /// </summary>
   public class OptionModel : INotifyPropertyChanged
   {
      private bool isEnabled = true;
      private bool isSelected;

      /// <summary>
      /// Creates an option that belongs to no group.
      /// </summary>
      public OptionModel()
      {
      }

      /// <summary>
      /// Creates an option of the given group; the option is added to the group.
      /// </summary>
      public OptionModel(ICollection<OptionModel> group, bool exclusive)
      {
         this.Group = group;
         this.IsExclusive = exclusive;
         group?.Add(this);
      }

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// The options this option is grouped with (this one included), or null.
      /// </summary>
      public ICollection<OptionModel> Group { get; }

      /// <summary>
      /// Gets whether selecting this option deselects the others of its group.
      /// </summary>
      public bool IsExclusive { get; }

      /// <summary>
      /// Gets or sets whether the option can be changed by the user.
      /// </summary>
      public bool IsEnabled
      {
         get { return this.isEnabled; }
         set
         {
            if (this.isEnabled != value)
            {
               this.isEnabled = value;
               OnPropertyChanged(nameof(IsEnabled));
            }
         }
      }

      /// <summary>
      /// Gets or sets whether the option is selected.
      /// </summary>
      public bool IsSelected
      {
         get { return this.isSelected; }
         set
         {
            if (this.isSelected == value)
            {
               return;
            }

            this.isSelected = value;
            if (value && this.IsExclusive && this.Group != null)
            {
               foreach (var other in this.Group)
               {
                  if (!ReferenceEquals(other, this))
                  {
                     other.IsSelected = false;
                  }
               }
            }

            OnPropertyChanged(nameof(IsSelected));
         }
      }

      protected void OnPropertyChanged(string propertyName)
      {
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
      }
   }
}
