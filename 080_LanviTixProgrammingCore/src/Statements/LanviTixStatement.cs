using System;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlController;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Statements
{
    /// <summary>
    /// Leaf statement with the same created, loaded and cloned tracking as the scope base, but
    /// without children to add and with empty execution.
    /// </summary>
    public partial class LanviTixStatement : CustomStatementBase, ILanviTixStatement
    {
        private IStatementEnvironment environment;
        private LineSpan? lineSpan;
        private bool addCalled;

        protected LanviTixStatement()
        {
        }

        public LineSpan LineSpan
        {
            get
            {
                // The line span is cached after the first read; set it through the property so the
                // statement and the cache agree.
                if (!lineSpan.HasValue)
                    lineSpan = this.GetLineSpan();

                return lineSpan.Value;
            }

            set
            {
                lineSpan = value;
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
            set => environment = value;
        }

        public StatementState State { get; private set; }

        protected bool IsRestored { get; private set; }

        protected CustomStatementBase OriginalStatement { get; private set; }

        /// <summary>
        /// Execution does nothing here; derived statements that run anything must override it.
        /// </summary>
        public override void Execute(IExecutor executor)
        {
        }

        public override void ExecuteImmediate(IExecutor executor)
        {
        }

        public override void Initialize(bool isRestored)
        {
            base.Initialize(isRestored);

            // A restored statement is Loading until the application's loaded event sets it to
            // Ready.
            if (isRestored)
            {
                State = StatementState.Loading;
                ApplicationEvents.OnLoaded(() => State = StatementState.Ready);
            }

            IsRestored = isRestored;
            // A fresh or loaded initialize must not keep an original from an earlier clone.
            OriginalStatement = null;
        }

        public override void Initialize(CustomStatementBase original)
        {
            base.Initialize(original);

            // Clones are treated as restored, so OnAdd calls OnCloned and then OnLoaded.
            IsRestored = true;
            OriginalStatement = original;
        }

        public override void OnAdd()
        {
            // Once set, the flag stays set, so a second OnAdd on the same instance is ignored.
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
                }

                // OnLoaded also runs for clones, always after OnCloned.
                OnLoaded();
            }
            else
            {
                OnCreated();
            }

            // The original is used only during the first OnAdd and is released afterwards.
            OriginalStatement = null;
        }

        public override void OnRemove()
        {
            // A removal while the layout closes is marked TransitionToDisconnected rather than
            // Disconnected.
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
    }
}
