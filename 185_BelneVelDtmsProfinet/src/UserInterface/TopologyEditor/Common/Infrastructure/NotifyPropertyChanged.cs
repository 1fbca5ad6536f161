using System;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  /// <summary>
  /// Base of the PROFINET topology editor's notifying objects: the view-model base of CoreUtil
  /// under the name the topology code derives from.
  /// </summary>
  [Serializable]
  public abstract class NotifyPropertyChanged : BelneVel.CoreUtil.Windows.NotifyPropertyChanged
  {
  }
}
