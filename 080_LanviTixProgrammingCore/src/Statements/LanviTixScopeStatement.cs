using System;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlController;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Statements
{
    /// <summary>
    /// Base for scope statements that tracks whether it was created, loaded or cloned, and guards
    /// OnAdd so its add handling runs at most once per instance.
    /// </summary>
    public abstract partial class LanviTixScopeStatement : CustomScopeStatementBase, ILanviTixScopeStatement
    {
        private IStatementEnvironment environment;
        private LineSpan? lineSpan;
        private bool addCalled;

        public LineSpan LineSpan
        {
            get
            {
                // The line span is read from the statement once and then cached; later changes
                // must go through the setter so the cache and the statement stay in step.
                if (!lineSpan.HasValue)
                    lineSpan = this.GetLineSpan();

                return lineSpan.Value;
            }

            set
            {
                lineSpan = value;
                // The cached value and the value stored on the statement are both updated, so the
                // getter never reads the statement again after a set.
                this.SetLineSpan(value);
            }
        }

        public IStatementEnvironment Environment
        {
            get
            {
                // It can happen that the statement is not assigned to a program because the loading can get canceled. In that case the statement can not
                // determine in which context it should live in.
                // In addition, that can also lead to further exceptions as execution statements will try to access the environment and fail with exceptions
                // because the statement is not assigned somewhere or there is no running application and so on.
                // This can also happen with the "NoneStatement" in combination with a commented out FOLD. The LineSpan receives the link to the NoneStatement and then accesses the Environment.
                // This is the easiest way of handling this statement.
                return environment ?? (environment = this.CreateStatementEnvironment());
            }
            set
            {
                environment = value;
            }
        }

        public virtual string Id => this.GetType().Name;

        public StatementState State { get; private set; }

        protected CustomStatementBase OriginalStatement { get; private set; }

        protected bool IsRestored { get; private set; }

        public override void Initialize(bool isRestored)
        {
            base.Initialize(isRestored);

            // Restored statements stay in Loading until the application reports the layout as
            // loaded; only then do they become Ready.
            if (isRestored)
            {
                State = StatementState.Loading;
                ApplicationEvents.OnLoaded(() => State = StatementState.Ready);
            }

            // A plain initialize clears any original left over from an earlier clone initialize.
            IsRestored = isRestored;
            OriginalStatement = null;
        }

        public override void Initialize(CustomStatementBase original)
        {
            base.Initialize(original);

            // A clone counts as restored, so OnAdd runs both OnCloned and OnLoaded for it.
            IsRestored = true;
            OriginalStatement = original;
        }

        public override void OnAdd()
        {
            // The flag is never reset, so removing and re-adding the same instance does not run
            // the add handling again.
            if (addCalled)
            {
                // Bugfix: OnAdd gets called twice under some conditions caused by the cloning of statements bug from TelveVo.
                return;
            }
            addCalled = true;
            base.OnAdd();

            if (IsRestored)
            {
                if (OriginalStatement != null)
                {
                    // This happens after save as
                    OnCloned();
                    // Children are added by hand after cloning; each child's own flag keeps this
                    // from running twice if the host also adds them.
                    this.CallAddForChildren();
                }

                // OnLoaded runs for clones too, after OnCloned and after the children have been
                // added.
                OnLoaded();
            }
            else
            {
                OnCreated();
            }

            // The original is dropped after use so the clone holds no reference to it.
            OriginalStatement = null;
        }

        public override void OnRemove()
        {
            // While the layout is closing the state becomes TransitionToDisconnected, so removal
            // during a close can be told apart from a user removal.
            State = ApplicationEvents.IsClosingLayout
                ? StatementState.TransitionToDisconnected
                : StatementState.Disconnected;

            OnRemoving();
        }

        protected virtual IStatementEnvironment CreateStatementEnvironment()
        {
            return StatementEnvironment.LanviTix;
        }

        /// <summary>
        /// Called when the statement was cloned from an existing one.
        /// </summary>
        protected virtual void OnCloned()
        {
        }

        protected virtual void OnCreated()
        {
        }

        /// <summary>
        /// Called when the statement was loaded from an existing saved program.
        /// </summary>
        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnRemoving()
        {
        }

        /// <summary>
        /// Only children that derive from CustomStatementBase get OnAdd; other statements are
        /// skipped.
        /// </summary>
        private void CallAddForChildren()
        {
            foreach (var statement in Statements.OfType<CustomStatementBase>())
                statement.OnAdd();
        }

        bool IStatement.IsLoop => base.IsLoop;
    }
}
