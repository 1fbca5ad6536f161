/*
 * Wraps one find-usages result for display as a tab. The constructor rejects a null result, wraps
 * every usage in a UsageProxy inside an observable collection, and builds the count text from that
 * collection. The close and select commands do no work of their own. They invoke the
 * RemoveYourselfe and SelectYourselfe callbacks that the owning FindUsagesViewModel assigns in its
 * Add method. JumpTo opens a usage's location through the editor environment and reports files
 * that cannot be opened as an info message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Editors.Resources;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    /// <summary>
    /// Encapsulates a full search results including the metadata.
    /// </summary>
    public class FindUsageResultViewModel : CoreUtil.Windows.NotifyPropertyChanged
    {
        /// <summary>
        /// Fallback selector for results that supply no header template selector of their own. Each
        /// view model creates its own instance.
        /// </summary>
        private readonly DataTemplateSelector defaultTemplateSelector = new DefaultHeaderTemplateSelector();
        private ICommand closeCommand;
        private ICommand selectCommand;
        private string usageCount;

        /// <summary>
        /// Stores the given list of usages and its meta infomation for presentation.
        /// </summary>
        /// <param name="result">The result and meta infomation.</param>
        public FindUsageResultViewModel([NotNull] IFindUsagesResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            Result = result;
            // Usages must be filled before UsageCount, because the count text is derived from
            // Usages.Count. The class does not recompute the text when the collection changes
            // later.
            Usages = CreateViewModels(result.Usages);
            UsageCount = GetUsagesFoundText(Usages.Count);
        }

        public ICommand CloseCommand
        {
            get
            {
                // Created lazily and then reused. Its can-execute predicate, CanRemove, is only
                // true once an owner has assigned RemoveYourselfe.
                if (closeCommand == null)
                {
                    closeCommand = new CoreUtil.Windows.Input.RelayCommand(Remove, CanRemove);
                }

                return closeCommand;
            }
        }

        public RefactoringContext Context
        {
            get;
            set;
        }

        public IEditorEnvironment Environment
        {
            get;
            set;
        }

        public IFileAccess FileAccess
        {
            get;
            set;
        }

        public DataTemplateSelector HeaderTemplateSelector
        {
            get
            {
                // Result is never null here, because the constructor throws on null.
                return Result.HeaderTemplateSelector ?? defaultTemplateSelector;
            }
        }

        public IKrlModelManager ModelManager
        {
            get;
            set;
        }

        /// <summary>
        /// Callback set by the owning list. While it is null, the close command cannot execute and
        /// Remove does nothing.
        /// </summary>
        public Action<FindUsageResultViewModel> RemoveYourselfe
        {
            get;
            set;
        }

        public IFindUsagesResult Result
        {
            get;
            private set;
        }

        public ICommand SelectCommand
        {
            get
            {
                if (selectCommand == null)
                {
                    // Created without a can-execute predicate. Select simply ignores the call
                    // while no SelectYourselfe callback is set.
                    selectCommand = new CoreUtil.Windows.Input.RelayCommand(Select);
                }

                return selectCommand;
            }
        }

        /// <summary>
        /// Read by the views' double-click handlers to decide which usage to open. Null means
        /// nothing is opened.
        /// </summary>
        public IUsage SelectedUsage
        {
            get;
            set;
        }

        public Action<FindUsageResultViewModel> SelectYourselfe
        {
            get;
            set;
        }

        public string UsageCount
        {
            get => usageCount;
            set
            {
                usageCount = value;
                FirePropertyChanged(() => UsageCount);
            }
        }

        public ObservableCollection<IUsage> Usages
        {
            get;
            private set;
        }

        public void JumpTo(IUsage usage)
        {
            // Without an environment there is nowhere to navigate, so the call silently does
            // nothing.
            if (Environment == null)
            {
                return;
            }

            try
            {
                // Line, column and length from the usage become the caret position and the
                // selection in the opened document.
                Environment.Open(usage.Path, new NavigationInfo(usage.Line, usage.Column, usage.Length));
            }
            catch (DocumentOpenFailedException)
            {
                // A failed open is not rethrown. It is shown as an info message naming the file in
                // user-friendly form.
                var userfriendlyName = PathFormatter.GetUserfriendlyName(usage.Path);
                Environment.GetMessageBox().Show(string.Format(Properties.Resources.FileCouldNotBeRead, userfriendlyName), Properties.Resources.FileCouldNotBeReadShort, MessageType.Info);
            }
        }

        private static ObservableCollection<IUsage> CreateViewModels(IEnumerable<IUsage> usages)
        {
            // The order of the source usages is kept. Cast<IUsage> turns the sequence of
            // UsageProxy objects into the element type that the collection constructor expects.
            return new ObservableCollection<IUsage>(usages.Select((x) => new UsageProxy(x)).Cast<IUsage>());
        }

        private static string GetUsagesFoundText(int count)
        {
            // For example, a count of 0 gives the "no usage" text, 1 gives the singular text, and
            // 7 formats the plural text with 7.
            if (count == 0)
            {
                return string.Format(Properties.Resources.FindUsages_NoUsageFound);
            }

            if (count == 1)
            {
                return string.Format(Properties.Resources.FindUsages_OneUsageFound);
            }

            return string.Format(Properties.Resources.FindUsages_UsagesFound, count);
        }

        private bool CanRemove(object obj)
        {
            return RemoveYourselfe != null;
        }

        private void Remove(object parameter)
        {
            if (RemoveYourselfe != null)
            {
                RemoveYourselfe(this);
            }
        }

        private void Select(object obj)
        {
            if (SelectYourselfe != null)
            {
                SelectYourselfe(this);
            }
        }
    }
}
