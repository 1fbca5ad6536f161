using System.Collections.Generic;
using System.Text.RegularExpressions;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Manipulation;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   /// <summary>
   /// The line of one aggregate the change of tool and base rewrites: a frame data aggregate gets the new
   /// TOOL_NO and BASE_NO; a point keeps its values unless it is transformed, then it gets the values
   /// that keep the flange where it was under the new tool and base.
   /// </summary>
   public class ChangeToolBaseItem : ModificationItem, IToolBaseModificationItem {
      private readonly Regex aggregateRegex = new Regex(@"\{.*\}", RegexOptions.ExplicitCapture);
      private readonly IKrlAggregate aggregate;
      private readonly bool isFrameData;
      private readonly Frame toolFrame;
      private readonly Frame baseFrame;

      public ChangeToolBaseItem(IKrlAggregate aggregate, bool isFrameData, Frame toolFrame, Frame baseFrame) {
         this.aggregate = aggregate;
         this.isFrameData = isFrameData;
         this.toolFrame = toolFrame;
         this.baseFrame = baseFrame;

         var line = (IKrlNode)aggregate.GetParentNode<IKrlStatement>() ?? aggregate.GetParentNode<IKrlDeclaration>();
         this.OriginalKrl = line != null ? line.ToKrl() : aggregate.ToKrl();
         this.ModifiedKrl = this.OriginalKrl;
         this.OriginalStartLine = aggregate.Line;
         this.Warnings = new List<string>();
         this.Errors = new List<string>();
      }

      /// <summary>
      /// Whether a point is recalculated for the new tool and base (set by the job from the options).
      /// </summary>
      public bool Transform { get; set; }

      public void Update(ToolBaseData toolData, ToolBaseData baseData) {
         var description = AggregateDescription.FromAggregate(this.aggregate);
         this.Errors = new List<string>();
         this.IsEnabled = true;

         if (this.isFrameData) {
            description["TOOL_NO"] = toolData.Index;
            description["BASE_NO"] = baseData.Index;
         }
         else if (this.Transform) {
            if (this.toolFrame == null || this.baseFrame == null || toolData.Frame == null || baseData.Frame == null) {
               this.Errors = new List<string> { Resources.TransformationNotPossible };
               this.IsEnabled = this.IsActive = false;
               this.ModifiedKrl = this.OriginalKrl;
               return;
            }

            // The flange in world coordinates, old base * point * old tool^-1, seen from the new base with the new tool.
            var flange = this.baseFrame.Multiply(Frame.FromAggregate(this.aggregate)).Multiply(this.toolFrame.Invert());
            var point = baseData.Frame.Invert().Multiply(flange).Multiply(toolData.Frame);
            description["X"] = point.X;
            description["Y"] = point.Y;
            description["Z"] = point.Z;
            description["A"] = point.A;
            description["B"] = point.B;
            description["C"] = point.C;
         }
         else {
            this.ModifiedKrl = this.OriginalKrl;
            return;
         }

         this.ModifiedKrl = this.aggregateRegex.Replace(this.OriginalKrl, description.ToAggregateString());
      }

      public ChangeBase CreateChange() {
         return new ReplaceLineChange(this.aggregate.GetPath(), this.aggregate.Line, this.ModifiedKrl, true);
      }
   }
}
