using BelneVel.CoreUtil.Windows;
using BelneVel.WorkVisualUpdaterComponent.UpdateSearchers;

using System;

namespace BelneVel.WorkVisualUpdaterComponent
{
   /// <summary>
   /// One version found by an update searcher, as the update dialog and the startup notification show it.
   /// </summary>
   public class UpdateInfoViewModel : NotifyPropertyChanged
   {
      public UpdateInfoViewModel(UpdateInfo info)
      {
         Info = info ?? throw new ArgumentNullException(nameof(info));
      }

      public UpdateInfo Info { get; }

      public Version Version => Info.Version;

      public string VersionName => Info.VersionName;

      public string Source => Info.Source;

      public override string ToString() => VersionName;
   }
}
