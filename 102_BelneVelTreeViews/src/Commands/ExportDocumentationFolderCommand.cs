/*
 * Collects every document below the given tree nodes, searching recursively, and drops repeats. It
 * groups the documents by their parent folder into categories that start selected, fills a new
 * view model with them, and shows the export view through the injected dialog function. OnExecute
 * gathers the context and the parameters into the node list that Execute needs.
 */
namespace BelneVel.TreeViews.Commands
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Media;
  using BelneVel.DeploymentPackage.OptionPackage;
  using BelneVel.TreeViews.Dialogs.AllOptionsCatalog.ViewModels;
  using BelneVel.TreeViews.Dialogs.AllOptionsCatalog.Views;
  using BelneVel.TreeViews.Nodes;
  using BelneVel.TreeViews.Nodes.AllOptionsCatalog;
  using BelneVel.TreeViews.Nodes.Interfaces;
  using Syritia.Components;
  using Syritia.ObjectStoreUI.StructureProvider;

  /// <summary>
  /// Shows the export dialog for all documents below the given nodes, one category per folder.
  /// </summary>
  internal class ExportDocumentationFolderCommand : Command, IExportDocumentationFolderCommand
  {
    private readonly Func<Window, bool?> showDialog;
    private readonly IProcessStarter processStarter;

    public ExportDocumentationFolderCommand(Func<Window, bool?> showDialog, IProcessStarter processStarter)
    {
      this.showDialog = showDialog;
      this.processStarter = processStarter;
    }

    public void Execute(IEnumerable<ILandaliaTreeBaseNode> landaliaTreeBaseNodesList)
    {
      var viewModel = new ExportDocumentationViewModel(this.processStarter);
      // Distinct keeps a document only once when it is reached twice, e.g. when both a folder and
      // its subfolder are passed in.
      var documents = landaliaTreeBaseNodesList.OfType<NodeObject>().SelectMany(GetDocuments).Distinct();
      // The key is null when a document's parent is not a NodeObject; those documents form one
      // category with a null title.
      foreach (var folder in documents.GroupBy(d => d.Parent as NodeObject))
      {
        var category = new DocumentationCategory { Title = folder.Key?.DisplayName, IsSelected = true };
        foreach (var document in folder)
        {
          category.Items.Add(new DocumentationItem { DisplayName = document.DisplayName, Icon = document.Image as ImageSource, DocumentNode = document });
        }

        viewModel.DocumentationCategories.Add(category);
      }

      // The dialog's result is not used.
      this.showDialog(new ExportDocumentationView { DataContext = viewModel });
    }

    protected override void OnExecute(object context, params object[] parameters)
    {
      // The context comes first, then the parameters; null parameters count as none, and items
      // that are not tree nodes are dropped.
      this.Execute(new[] { context }.Concat(parameters ?? new object[0]).OfType<ILandaliaTreeBaseNode>().ToList());
    }

    private static IEnumerable<DocumentNode> GetDocuments(NodeObject node)
    {
      // A document node ends the search, so any children it has are not looked into.
      if (node is DocumentNode document)
      {
        return new[] { document };
      }

      return node.Children.OfType<NodeObject>().SelectMany(GetDocuments);
    }
  }
}
