/*
 * Exposes a RepositoryTreeView to UI Automation through the Value pattern, so clients can read the
 * current selection as one string and set it.
 */
using System.IO;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
    public class RepositoryTreeViewAutomationPeer : UserControlAutomationPeer, IValueProvider
    {
        #region Constructors

        public RepositoryTreeViewAutomationPeer(RepositoryTreeView repositoryTreeView) : base(repositoryTreeView)
        {
            RepositoryTreeView = repositoryTreeView;
        }

        #endregion Constructors

        #region Properties

        public bool IsReadOnly
        {
            get { return false; }
        }

        public string Value
        {
            get
            {
                // Joins the selected nodes with Path.PathSeparator, which is ';' on Windows.
                return string.Join(Path.PathSeparator.ToString(), RepositoryTreeView.SelectedNodes);
            }
        }

        internal RepositoryTreeView RepositoryTreeView { get; }

        #endregion Properties

        #region Methods

        public override object GetPattern(PatternInterface patternInterface)
        {
            // Answering the Value pattern with this peer is what makes Value and SetValue
            // reachable by automation clients.
            if (patternInterface == PatternInterface.Value)
                return this;
            return base.GetPattern(patternInterface);
        }

        public void SetValue(string value)
        {
            // Passes the whole string as one entry and does not split it on the separator that
            // Value uses.
            RepositoryTreeView.SelectNodes(new[] { value });
        }

        #endregion Methods
    }
}
