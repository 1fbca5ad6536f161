using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.AFApplicationCore.Commands;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnlineWorkVisual
{
  /// <summary>
  /// The explorer window's content: the toolbar of configured commands, a search box and the
  /// repository tree; it tells the selected files' paths.
  /// </summary>
  public class RepositoryTreeContainer : DockPanel, IFilePathProvider
  {
    private readonly ToolBar toolBar = new ToolBar();

    private readonly TextBox searchBox = new TextBox();

    /// <summary>
    /// Initializes a new instance of the <see cref="RepositoryTreeContainer"/> class.
    /// </summary>
    /// <param name="repositoryTree">The tree.</param>
    public RepositoryTreeContainer(RepositoryTreeView repositoryTree)
    {
      this.RepositoryTree = repositoryTree ?? throw new ArgumentNullException(nameof(repositoryTree));
      DockPanel.SetDock(this.toolBar, Dock.Top);
      DockPanel.SetDock(this.searchBox, Dock.Top);
      this.searchBox.Visibility = Visibility.Collapsed;
      this.searchBox.KeyDown += this.OnSearchKeyDown;
      this.Children.Add(this.toolBar);
      this.Children.Add(this.searchBox);
      this.Children.Add(repositoryTree);
    }

    /// <summary>
    /// Gets the tree.
    /// </summary>
    public RepositoryTreeView RepositoryTree { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the repositories can be worked on.
    /// </summary>
    public bool IsAvailable
    {
      get { return this.IsEnabled; }
      set { this.IsEnabled = value; }
    }

    /// <summary>
    /// Gets the number of selected files.
    /// </summary>
    public int Count => this.Paths.Count;

    /// <summary>
    /// Gets the path of the selected file, or null.
    /// </summary>
    public string Path => this.Paths.FirstOrDefault();

    /// <summary>
    /// Gets the paths of the selected files.
    /// </summary>
    public IList<string> Paths => this.RepositoryTree.SelectedNodes.Select(n => n.NodeObject).OfType<IFile>().Select(f => f.FullPath).ToList();

    /// <summary>
    /// Shows the configured commands in the toolbar.
    /// </summary>
    /// <param name="commands">The commands.</param>
    public void LoadCommands(IList<CommandProxy> commands)
    {
      this.toolBar.Items.Clear();
      foreach (CommandProxy command in commands ?? new List<CommandProxy>())
        this.toolBar.Items.Add(new Button { Command = command, Content = command, ToolTip = command.ToString() });
    }

    /// <summary>
    /// Shows the search box: Return selects the loaded nodes whose name holds the text.
    /// </summary>
    public void Search()
    {
      this.searchBox.Visibility = Visibility.Visible;
      this.searchBox.Focus();
      this.searchBox.SelectAll();
    }

    private void OnSearchKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Escape)
      {
        this.searchBox.Visibility = Visibility.Collapsed;
        e.Handled = true;
        return;
      }

      if (e.Key != Key.Return || string.IsNullOrEmpty(this.searchBox.Text))
        return;
      string searchText = this.searchBox.Text;
      List<NodeViewModel> found = this.RepositoryTree.AllNodes().Where(n => (n.DisplayName ?? string.Empty).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
      if (found.Count > 0)
        this.RepositoryTree.SelectNodes(found.Select(n => n.ToString()));
      e.Handled = true;
    }
  }
}
