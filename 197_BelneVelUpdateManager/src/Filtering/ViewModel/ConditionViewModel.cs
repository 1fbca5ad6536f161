using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.Filtering.Model;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    /// <summary>
    /// One node of the filter tree: an equality condition (a leaf) or a logical operator over the
    /// checked child nodes. Unchecked nodes are left out of the evaluation.
    /// </summary>
    public class ConditionViewModel : NotifyPropertyChanged, IConditionViewModel
    {
        [NotNull] private readonly IFilteringViewModel mainViewModel;
        private bool isChecked = true;
        private bool isEnabled = true;

        public ConditionViewModel([NotNull] ICondition condition, [NotNull] IFilteringViewModel mainViewModel,
            [NotNull] ObservableCollection<IConditionViewModel> children)
        {
            Condition = condition ?? throw new ArgumentNullException(nameof(condition));
            this.mainViewModel = mainViewModel ?? throw new ArgumentNullException(nameof(mainViewModel));
            ChildrenNodeViewModels = children ?? throw new ArgumentNullException(nameof(children));
            foreach (var child in children)
            {
                child.Parent = this;
            }
        }

        /// <summary>
        /// Deep copy of a node and its subtree (the conditions themselves are immutable and shared).
        /// </summary>
        public ConditionViewModel([NotNull] IConditionViewModel toCopy, [NotNull] IFilteringViewModel mainViewModel)
            : this(toCopy.Condition, mainViewModel,
                new ObservableCollection<IConditionViewModel>(
                    toCopy.ChildrenNodeViewModels.Select(x => (IConditionViewModel) new ConditionViewModel(x, mainViewModel))))
        {
            isChecked = toCopy.IsChecked;
            isEnabled = toCopy.IsEnabled;
        }

        public ObservableCollection<IConditionViewModel> ChildrenNodeViewModels { get; }

        public ICondition Condition { get; }

        public IConditionViewModel Parent { get; set; }

        /// <summary>
        /// The text the tree shows for the node.
        /// </summary>
        public string DisplayText
        {
            get
            {
                switch (Condition)
                {
                    case EqualityCondition equality:
                        return $"{equality.Filterer.Criteria} {equality.Equality.ToDisplayString()} '{equality.UserInput}'";
                    case LogicalCondition logical:
                        return logical.LogicalOperator.ToDisplayString();
                    default:
                        return Condition.ToString();
                }
            }
        }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                FirePropertyChanged(nameof(IsChecked));
                mainViewModel.ChangeCheckedState(this);
            }
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                FirePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// A Not node needs exactly one checked child; every other node is valid.
        /// </summary>
        public bool IsValid =>
            !(Condition is LogicalCondition logical) || logical.LogicalOperator != LogicalOperators.Not ||
            ChildrenNodeViewModels.Count(x => x.IsChecked) == 1;

        /// <summary>
        /// Opens the editor on this node.
        /// </summary>
        public ICommand EditCommand => new RelayCommand(x => mainViewModel.ChangeNode(this, new EditorViewModel(mainViewModel, this)));

        /// <summary>
        /// Opens the editor for a new child of this node (only logical nodes take children).
        /// </summary>
        public ICommand AddCommand => new RelayCommand(x => mainViewModel.NewNode(this, new EditorViewModel(mainViewModel)),
            x => Condition is LogicalCondition);

        public ICommand DeleteCommand => new RelayCommand(x => mainViewModel.DeleteNode(this));

        public void ChangeNode(IConditionViewModel newNode)
        {
            if (newNode == null) throw new ArgumentNullException(nameof(newNode));
            TreeManager.ChangeNode(newNode, this, Parent?.ChildrenNodeViewModels ?? mainViewModel.Tree);
        }

        public IEnumerable<TargetViewModel> Evaluate(IEnumerable<TargetViewModel> controllers)
        {
            if (Condition is LogicalCondition logical)
            {
                var checkedChildren = ChildrenNodeViewModels.Where(x => x.IsChecked)
                    .Select(x => (ICondition) new NodeCondition(x)).ToArray();
                // A logical node with no checked children keeps every controller.
                if (checkedChildren.Length == 0)
                {
                    return controllers;
                }

                return new LogicalCondition(logical.LogicalOperator, checkedChildren).Apply(controllers);
            }

            return Condition.Apply(controllers);
        }

        /// <summary>
        /// A child node seen as a condition, so that its own checked children count.
        /// </summary>
        private sealed class NodeCondition : ICondition
        {
            private readonly IConditionViewModel node;

            public NodeCondition(IConditionViewModel node)
            {
                this.node = node;
            }

            public IEnumerable<TargetViewModel> Apply(IEnumerable<TargetViewModel> list) => node.Evaluate(list);

            public bool Evaluate(RolloutJobViewModel rolloutJob) => node.Condition.Evaluate(rolloutJob);
        }
    }
}
