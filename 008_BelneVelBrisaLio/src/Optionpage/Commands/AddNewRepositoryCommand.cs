/*
 * Adds a new persistent repository with an empty path to the end of the option profile page's list
 * and selects it. A fresh GUID serves as the repository name and also as the key for the
 * credentials provider, so each new entry gets its own credentials entry.
 */
using System;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement;

namespace BelneVel.BrisaLio.Optionpage.Commands
{
    /// <summary>Appends an empty persistent repository (with its own credentials entry) and selects it.</summary>
    public class AddNewRepositoryCommand : ParameterlessCommandBase
    {
        private readonly OptionProfileOptionsViewModel viewModel;
        private readonly ICredentialsProviderFactory credentialsProviderFactory;

        public AddNewRepositoryCommand(OptionProfileOptionsViewModel viewModel, ICredentialsProviderFactory credentialsProviderFactory)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            this.credentialsProviderFactory = credentialsProviderFactory;
        }

        public override void Execute()
        {
            // A GUID name cannot clash with the name of an existing entry.
            var name = Guid.NewGuid().ToString();
            var info = new OptionPackageRepositoryInfo
            {
                RepositoryName = name,
                RepositoryPath = string.Empty,
                RepositoryType = OptionPackageRepositoryType.Persistent,
                CredentialsProvider = credentialsProviderFactory.Create(name).Name
            };
            // Count taken before Add is the index the new entry will take, for example 3 in a list
            // of three.
            var adapter = new OptionPackageRepositoryInfoAdapter(viewModel, info, credentialsProviderFactory, viewModel.OptionPackageRepositoryInfos.Count);
            viewModel.OptionPackageRepositoryInfos.Add(adapter);
            viewModel.SelectedOptionPackageRepositoryInfo = adapter;
        }
    }
}
