/*
 * One button of a soft key bar, with its position in the owning bar, an ID, text and icon keyed by
 * resource keys, an enabled state, an attached command call and a free tag. It supports property
 * change notification, so views can bind to it. Set changes the ID, text key and enabled state in
 * a single call.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ApplicationServices.Commands;

namespace BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar {
  public interface ISoftkey : INotifyPropertyChanged {
    ISoftkeyBar OwnerSoftkeyBar { get; }
    int Position { get; }

    String ID { get; set; }
    /// <summary>
    /// CanBeNull marks that the key may be null both when read and when assigned.
    /// </summary>
    String TextResourceKey { [return: CanBeNull] get; [param: CanBeNull] set; }
    String Text { get; }

    String IconResourceKey { [return: CanBeNull] get; [param: CanBeNull]set; }
    ImageSource Icon { get; }
    Boolean HasIcon { get; }

    Boolean IsEnabled { get; set; }
    void Set(String id, [CanBeNull]String textKey, Boolean isEnabled);


    void Click();

    Boolean IsDisposed { get; }

    /// <summary>
    /// The attached command may be null both when read and when assigned.
    /// </summary>
    CommandCall AttachedCommand { [return: CanBeNull] get; [param: CanBeNull] set; }

    void Update(Boolean all);

    Object Tag { [return: CanBeNull] get; [param: CanBeNull] set; }
  }
}
