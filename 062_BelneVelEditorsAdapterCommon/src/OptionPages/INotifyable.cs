/*
 * Lets callers make an object raise a property-changed notification for a named property.
 */
namespace BelneVel.EditorsAdapter.Common.OptionPages {
   public interface INotifyable {
      void RaisePropertyChanged (string propertyName);
   }
}
