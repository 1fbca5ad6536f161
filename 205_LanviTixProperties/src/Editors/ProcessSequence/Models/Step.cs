/*
 * A process step that holds observable collections of actions and conditions on top of the
 * parameterized element data. The copy constructor starts with empty collections and fills them
 * only when copyRecursively is true, building a new Action or Condition from each source item. A
 * null source collection produces a null collection on the copy.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    public class Step : ProcessSequenceElementWithParameters, IStep
    {
        private ObservableCollection<IAction> actions;
        private ObservableCollection<ICondition> conditions;

        public Step()
        {
            // Runs after the base constructors, so parameters and UI actions already exist when
            // the collections are created.
            Init();
        }

        public Step(IStep origStep, bool copyRecursively) : base(origStep, copyRecursively)
        {
            Init(origStep, copyRecursively);
        }

        public virtual ObservableCollection<IAction> Actions
        {
            get => this.actions;
            set
            {
                this.actions = value;
                this.FirePropertyChanged(() => this.Actions);
            }
        }

        public virtual ObservableCollection<ICondition> Conditions
        {
            get => this.conditions;
            set
            {
                this.conditions = value;
                this.FirePropertyChanged(() => this.Conditions);
            }
        }

        private void Init(IStep origStep, bool copyRecursively)
        {
            this.Init();
            // Without recursion, Actions and Conditions stay as the empty collections that Init
            // just created.
            if (origStep == null || !copyRecursively)
            {
                return;
            }

            if (origStep.Actions != null)
            {
                foreach (var subItem in origStep.Actions)
                {
                    var action = new Action(subItem, copyRecursively);
                    this.Actions.Add(action);
                }
            }
            else
            {
                // Mirrors a null source collection; the copy's Actions is null afterward, not
                // empty.
                this.Actions = null;
            }

            if (origStep.Conditions != null)
            {
                foreach (var subItem in origStep.Conditions)
                {
                    var condition = new Condition(subItem, copyRecursively);
                    this.Conditions.Add(condition);
                }
            }
            else
            {
                // Likewise, a null source Conditions leaves the copy's Conditions null.
                this.Conditions = null;
            }
        }

        private void Init()
        {
            this.Actions    = new ObservableCollection<IAction>();
            this.Conditions = new ObservableCollection<ICondition>();
        }
    }
}
