/*
 * Declares tool and base change options: the tool and base in use, the tools and bases on offer, a
 * Transform flag, and an event carrying ChangeToolBaseOptionsChangedEventArgs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   public interface IChangeToolBaseOptions : IModificationOptions, INotifyPropertyChanged {
      event EventHandler<ChangeToolBaseOptionsChangedEventArgs> OptionsChanged;

      ToolBaseData UsedBase { get; }
      ToolBaseData UsedTool { get; }

      IList<ToolBaseData> AvailableTools { get; }
      IList<ToolBaseData> AvailableBases { get; }

      bool Transform { get; }
   }
}
