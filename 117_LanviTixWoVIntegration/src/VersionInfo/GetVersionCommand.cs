/*
 * Console action that writes the product name and version, then one line per product detail, into
 * the console view. EnsureInitialized runs first so the version data is filled in before it is
 * read.
 */
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.VersionInfo
{
    using System.Text;
    using Caliburn.Micro;
    using TelveVo.Create3D;

    internal class GetVersionCommand : ActionItem
    {
        public override void Execute()
        {
            IVersionInfo versionInfo = IoC.Get<IVersionInfo>();
            IConsoleViewModel viewModel = IoC.Get<IConsoleViewModel>();

            versionInfo.EnsureInitialized();

            StringBuilder versionBuilder = new StringBuilder();
            versionBuilder.AppendLine($"{versionInfo.ProductName} {versionInfo.ProductVersion}");
            versionInfo.ProductDetails.ForEach(d => versionBuilder.AppendLine(d));

            viewModel.AppendText(versionBuilder.ToString());
        }
    }
}
