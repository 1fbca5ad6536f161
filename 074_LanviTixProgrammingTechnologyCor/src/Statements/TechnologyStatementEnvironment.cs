/*
 * Supplies statements with a technology manager and an inline form handler, each created on first
 * access and then cached. The handler is built on the manager, so reading it also resolves the
 * manager from the IoC container.
 */
using Caliburn.Micro;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    internal class TechnologyStatementEnvironment : ITechnologyStatementEnvironment
    {
        private ITechnologyManager technologyManager;
        private IInlineFormHandler inlineFormHandler;

        /// <summary>
        /// A single shared instance, so its cached objects are reused by every caller of Default.
        /// </summary>
        public static ITechnologyStatementEnvironment Default { get; } = new TechnologyStatementEnvironment();

        public ITechnologyManager TechnologyManager
        {
            get { return technologyManager ?? (technologyManager = IoC.Get<ITechnologyManager>()); }
        }

        public IInlineFormHandler InlineFormHandler
        {
            get { return inlineFormHandler ?? (inlineFormHandler = new InlineFormHandler(TechnologyManager)); }
        }
    }
}
