/*
 * Backs the editor that creates or edits one node of the filter tree. Choosing a criteria replaces
 * the input field and the list of allowed operators. Choosing an operator sets IsEquality, and
 * that flag together with the input decides whether OK is enabled. OK builds either an equality
 * node from the criteria, operator and input, or a new logical node, and hands it to the main view
 * model's FinishNodeOperation. Cancel calls SetEditor without arguments. The second constructor
 * prefills the fields from an existing node's condition.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.Filtering.Model;
using BelneVel.UpdateManager.Filtering.Model.Filterers;
using BelneVel.UpdateManager.MainWindow.Model;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    [SonarSuppression("S1309", "S3215")]
    public class EditorViewModel : NotifyPropertyChanged
    {
        private readonly IFilteringViewModel mainViewModel;
        private FilteringCriteria chosenCriteria;
        private string chosenOperator;
        private bool isEnabled;
        private bool isEquality;
        /// <summary>
        /// Starts as an empty text input, so UserInput is not null before any criteria is chosen.
        /// </summary>
        [NotNull] private UserInputViewModel userInput = new TextInputViewModel();

        public EditorViewModel([NotNull] IFilteringViewModel mainViewModel)
        {
            if (mainViewModel == null) throw new ArgumentNullException(nameof(mainViewModel));
            this.mainViewModel = mainViewModel;
            // PossibleCriteria lists every FilteringCriteria value. The first operator list
            // belongs to the first of them, although chosenCriteria itself is not set here.
            PossibleCriteria = (FilteringCriteria[]) Enum.GetValues(typeof(FilteringCriteria));
            PossibleOperators = GetPossibleEnumValues(PossibleCriteria.First());
            // OK runs AddNewNode and is enabled only while OkButton returns true.
            OkCommand = new RelayCommand(x => AddNewNode(), x => OkButton());
            // Going through the setter also sets IsEquality for the first operator.
            ChosenOperator = PossibleOperators.First();
        }

        public EditorViewModel([NotNull] IFilteringViewModel mainViewModel,
            [NotNull] IConditionViewModel condition) : this(mainViewModel)
        {
            if (condition == null) throw new ArgumentNullException(nameof(condition));
            switch (condition.Condition)
            {
                case EqualityCondition equalityCondition:
                    // The operator is set before the criteria. The ChosenCriteria setter resets
                    // UserInput to an empty field, so the node's stored input is applied
                    // afterwards.
                    ChosenOperator = equalityCondition.Equality.ToDisplayString();
                    ChosenCriteria = equalityCondition.Filterer.Criteria;
                    UserInput = SetUserInputField(ChosenCriteria, equalityCondition.UserInput);
                    break;
                case LogicalCondition logicalCondition:

                    // A logical node that already has children stays logical: the criteria list
                    // shrinks to LogicalOperator, and the operators are limited to those that fit
                    // the child count.
                    if (condition.ChildrenNodeViewModels.Any())
                    {
                        PossibleCriteria = new[] {FilteringCriteria.LogicalOperator};
                        PossibleOperators = GetPossibleLogicalOperators(condition);
                        ChosenOperator = logicalCondition.LogicalOperator.ToDisplayString();
                    }
                    else
                    {
                        // Setting the criteria first loads the logical operator list through the
                        // setter. PossibleCriteria keeps every value here.
                        ChosenCriteria = FilteringCriteria.LogicalOperator;
                        ChosenOperator = logicalCondition.LogicalOperator.ToDisplayString();
                    }

                    break;
                default:
                    throw new InvalidOperationException("The tree node is neither logical or which is impossible");
            }
        }

        /// <summary>
        /// Each read builds a new command.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(x => mainViewModel.SetEditor());

        public FilteringCriteria ChosenCriteria
        {
            get { return chosenCriteria; }
            set
            {
                chosenCriteria = value;
                // A criteria change discards typed input and replaces the operator list;
                // ChosenOperator is left as it was.
                UserInput = SetUserInputField(value, "");
                PossibleOperators = GetPossibleEnumValues(value);
                // Change notice is raised here for PossibleOperators and, through its setter, for
                // UserInput; none is raised for ChosenCriteria.
                FirePropertyChanged("PossibleOperators");
            }
        }
        [Pure]
        private UserInputViewModel SetUserInputField(FilteringCriteria value, string defaultInput = "")
        {
            switch (value)
            {
                case FilteringCriteria.ServerName:
                    return new TextInputViewModel {UserInput = defaultInput};
                case FilteringCriteria.Address:
                    return new TextInputViewModel {UserInput = defaultInput};
                case FilteringCriteria.RolloutName:
                    return new TextInputViewModel {UserInput = defaultInput};
                case FilteringCriteria.JobState:
                    var options = ((UpdateJobState[]) Enum.GetValues(typeof(UpdateJobState))).Select(x => x.ToString()).ToList();
                    return new ComboBoxViewModel(options) {ChosenOption = options.SingleOrDefault(x => x == defaultInput) ?? options.First()};
                case FilteringCriteria.LogicalOperator:
                    return new TextInputViewModel {UserInput = defaultInput};
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        public string ChosenOperator
        {
            get { return chosenOperator; }
            set
            {
                chosenOperator = value;
                // IsEquality is derived from the display string and decides, in OkButton, whether
                // input is required.
                IsEquality = chosenOperator.IsEqualityOperator();
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                FirePropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsEquality
        {
            get { return isEquality; }
            set
            {
                isEquality = value;
                FirePropertyChanged(nameof(IsEquality));
            }
        }

        public ICommand OkCommand { get; }
        public IEnumerable<FilteringCriteria> PossibleCriteria { get; }
        public IEnumerable<string> PossibleOperators { get; private set; }

        [NotNull]
        public UserInputViewModel UserInput
        {
            get { return userInput; }
            set
            {
                userInput = value;
                FirePropertyChanged(nameof(UserInput));
            }
        }

        /// <summary>
        /// Returns display strings, which AddNewNode later parses back. JobState allows only equals
        /// and not-equals, the text criteria allow every EqualityOperators value, and
        /// LogicalOperator allows every LogicalOperators value.
        /// </summary>
        private static IEnumerable<string> GetPossibleEnumValues(FilteringCriteria operatorType)
        {
            switch (operatorType)
            {
                case FilteringCriteria.ServerName:
                    return Enum.GetValues(typeof(EqualityOperators)).Cast<EqualityOperators>()
                        .Select(x => x.ToDisplayString());
                case FilteringCriteria.Address:
                    return Enum.GetValues(typeof(EqualityOperators)).Cast<EqualityOperators>()
                        .Select(x => x.ToDisplayString());
                case FilteringCriteria.JobState:
                    return new[]
                    {
                        EqualityOperators.Equals.ToDisplayString(),
                        EqualityOperators.NotEquals.ToDisplayString()
                    };
                case FilteringCriteria.LogicalOperator:
                    return Enum.GetValues(typeof(LogicalOperators)).Cast<LogicalOperators>()
                        .Select(x => x.ToDisplayString());
                case FilteringCriteria.RolloutName:
                    return Enum.GetValues(typeof(EqualityOperators)).Cast<EqualityOperators>()
                        .Select(x => x.ToDisplayString());
                default:
                    throw new ArgumentOutOfRangeException(nameof(operatorType), operatorType, null);
            }
        }

        [ExcludeFromCodeCoverage]
        private static IEnumerable<string> GetPossibleLogicalOperators(IConditionViewModel condition)
        {
            // With more than one child, Not is dropped, since Not takes exactly one child. With
            // one child or none, every logical operator is offered.
            return condition.ChildrenNodeViewModels.Count > 1
                ? ((LogicalOperators[]) Enum.GetValues(typeof(LogicalOperators))).Except(
                        new[] {LogicalOperators.Not})
                    .Select(x => x.ToDisplayString())
                : ((LogicalOperators[]) Enum.GetValues(typeof(LogicalOperators))).Select(x => x.ToDisplayString());
        }

        private void AddNewNode()
        {
            // The operator string alone decides the node kind; a string that is neither logical
            // nor equality throws.
            if (ChosenOperator.IsLogicalOperator()) mainViewModel.FinishNodeOperation(CreateLogicalNode(ChosenOperator.ConvertToLogicalOperator()));
            else if (ChosenOperator.IsEqualityOperator()) mainViewModel.FinishNodeOperation(CreateEqualityNode(ChosenOperator.ConvertToEqualityOperator()));
            else throw new InvalidOperationException();
        }

        /// <summary>
        /// The input is read when OK is clicked. The new equality node starts with an empty child
        /// collection.
        /// </summary>
        private ConditionViewModel CreateEqualityNode(EqualityOperators single)
        {
            var filterer = new Filterer(ChosenCriteria);
            return new ConditionViewModel(
                new EqualityCondition(single, filterer, UserInput.GetUserInput()), mainViewModel,
                new System.Collections.ObjectModel.ObservableCollection<IConditionViewModel>());
        }

        private IConditionViewModel CreateLogicalNode(LogicalOperators logicalOperator)
        {
            return ConditionViewModelFactory.CreateLogicalCondition(logicalOperator, mainViewModel);
        }

        private bool OkButton()
        {
            // OK is always enabled for logical operators, and for equality operators only when the
            // input is non-empty. For example, Equals with "" is disabled.
            return !IsEquality || !string.IsNullOrEmpty(UserInput.GetUserInput());
        }
    }
}
