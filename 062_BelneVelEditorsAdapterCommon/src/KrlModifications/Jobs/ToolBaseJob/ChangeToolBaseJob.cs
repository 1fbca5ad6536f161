/*
 * Holds the items of a tool/base change and keeps them in step with its options. Each
 * OptionsChanged event passes the chosen tool, base and Transform flag to every tool/base item.
 * Execute collects the changes of the items left active and enabled and hands them to the
 * refactoring manager in one batch. Dispose detaches the job from the options event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   /// <summary>
   /// Gives the selected motions the tool and base chosen in the options (optionally recalculating their
   /// points) and applies the active items as line replacements.
   /// </summary>
   public class ChangeToolBaseJob : IModificationJob {
      private readonly IModificationItemFactory itemFactory;
      private readonly IChangeToolBaseOptions options;
      private readonly IRefactoringManager refactoringManager;
      private IList<IModificationItem> items;
      private bool disposed;

      public ChangeToolBaseJob([NotNull] IModificationItemFactory itemFactory, [NotNull] IChangeToolBaseOptions options, [NotNull] IRefactoringManager refactoringManager) {
         if (itemFactory == null) {
            throw new ArgumentNullException(nameof(itemFactory));
         }

         if (options == null) {
            throw new ArgumentNullException(nameof(options));
         }

         if (refactoringManager == null) {
            throw new ArgumentNullException(nameof(refactoringManager));
         }

         this.itemFactory = itemFactory;
         this.options = options;
         this.refactoringManager = refactoringManager;
         // Subscribing makes later option changes reach the items; the options object keeps this
         // job alive through the handler until Dispose unsubscribes.
         this.options.OptionsChanged += this.OnOptionsChanged;
         this.UpdateItems();
      }

      /// <summary>
      /// Built on first read, here or from UpdateItems, and then kept; later option changes update
      /// these items rather than building new ones.
      /// </summary>
      public IList<IModificationItem> Items => this.items ?? (this.items = this.itemFactory.CreateItems());

      public string Name => Resources.ToolSelection + " / " + Resources.BaseSelection;

      public IModificationOptions Options => this.options;

      public void Execute() {
         // The type filter skips items such as UnhandledTransformationItem, and items that give a
         // null change are dropped.
         var changes = this.Items.OfType<IToolBaseModificationItem>()
                           .Where(item => item.IsActive && item.IsEnabled)
                           .Select(item => item.CreateChange())
                           .Where(change => change != null)
                           .ToList();
         // With no changes the refactoring manager is not called at all.
         if (changes.Count > 0) {
            this.refactoringManager.MakeChanges(changes, this.options.Silent, true);
         }
      }

      public void Dispose() {
         if (!this.disposed) {
            this.options.OptionsChanged -= this.OnOptionsChanged;
            this.disposed = true;
         }
      }

      private void OnOptionsChanged(object sender, ChangeToolBaseOptionsChangedEventArgs e) {
         this.UpdateItems();
      }

      private void UpdateItems() {
         // Until both a tool and a base are chosen, the items are left as they are.
         if (this.options.UsedTool == null || this.options.UsedBase == null) {
            return;
         }

         foreach (var item in this.Items.OfType<IToolBaseModificationItem>()) {
            // Only ChangeToolBaseItem takes the Transform flag; other tool/base items receive just
            // the tool and base.
            var toolBaseItem = item as ChangeToolBaseItem;
            if (toolBaseItem != null) {
               toolBaseItem.Transform = this.options.Transform;
            }

            item.Update(this.options.UsedTool, this.options.UsedBase);
         }
      }
   }
}
