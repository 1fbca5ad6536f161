/*
 * Holds the tool, base and recalculation choice of a tool/base change. Each of those three setters
 * raises PropertyChanged for bindings and then OptionsChanged for the job, even when the new value
 * equals the old one.
 */
using System;
using System.Collections.Generic;
using BelneVel.Editors.Common.Common;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   /// <summary>
   /// The tool and base the selected motions get, and whether their positions are recalculated; each change
   /// raises OptionsChanged so the job updates its items.
   /// </summary>
   public class ChangeToolBaseOptions : NotifyPropertyChanged, IChangeToolBaseOptions {
      private ToolBaseData usedBase;
      private ToolBaseData usedTool;
      private bool transform;

      public event EventHandler<ChangeToolBaseOptionsChangedEventArgs> OptionsChanged;

      public ToolBaseData UsedBase {
         get { return this.usedBase; }
         set {
            this.usedBase = value;
            this.FirePropertyChanged(() => this.UsedBase);
            this.RaiseOptionsChanged();
         }
      }

      public ToolBaseData UsedTool {
         get { return this.usedTool; }
         set {
            this.usedTool = value;
            this.FirePropertyChanged(() => this.UsedTool);
            this.RaiseOptionsChanged();
         }
      }

      /// <summary>
      /// Setting the two lists or Silent raises no event.
      /// </summary>
      public IList<ToolBaseData> AvailableTools { get; set; }

      public IList<ToolBaseData> AvailableBases { get; set; }

      public bool Transform {
         get { return this.transform; }
         set {
            this.transform = value;
            this.FirePropertyChanged(() => this.Transform);
            this.RaiseOptionsChanged();
         }
      }

      /// <summary>
      /// The job passes this flag to the refactoring manager when it executes.
      /// </summary>
      public bool Silent { get; set; }

      public bool SupportsSilentChange {
         get { return true; }
      }

      private void RaiseOptionsChanged() {
         // The null check keeps the setters usable before any job has subscribed.
         this.OptionsChanged?.Invoke(this, new ChangeToolBaseOptionsChangedEventArgs());
      }
   }
}
