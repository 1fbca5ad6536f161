/*
 * A place where one soft key bar is shown. Current may be null, and the site supports property
 * change notification.
 */
using System;
using System.ComponentModel;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar {
  public interface ISoftkeyBarSite : INotifyPropertyChanged {
    String SiteID { get; }
    ISoftkeyBar Current { [return: CanBeNull] get; [param:CanBeNull]set; }
  }
}
