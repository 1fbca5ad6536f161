/*
 * Shared base of the update searchers. It derives the major.minor version text and the setup MSI
 * file name from the product name and base version, and it parses version numbers from build
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace BelneVel.WorkVisualUpdaterComponent.UpdateSearchers
{
   internal abstract class UpdateSearcherBase : IUpdateSearcher
   {
      private static readonly char[] VersionSeparator = {'_'};

      protected UpdateSearcherBase(string productName, Version baseVersion)
      {
         ProductName = productName;
         BaseVersion = baseVersion;
         // For product "Demo" and base version 8.0.2 this gives "8.0" and "DemoSetup.msi".
         ProductVersion = $"{BaseVersion.Major}.{BaseVersion.Minor}";
         ProductMsiFileName = ProductName + "Setup.msi";
      }

      public abstract IEnumerable<UpdateInfo> GetUpdateInfos(CancellationToken cancellationToken);

      public virtual string PrepareNeededFiles(UpdateInfo info, Action<double, string> progressSubscriber, CancellationToken cancellationToken)
           => info.Source;

      public Version BaseVersion { get; }

      public string ProductName { get; }

      public string ProductVersion { get; }

      public string ProductMsiFileName { get; }

      /// <summary>
      /// Splits on underscores: for "xDemo_V8.0.0_Build5117" the second part loses its first
      /// character and the third its first five, giving 8.0.0.5117. A label with too few parts or
      /// unparsable text yields null.
      /// </summary>
      internal static Version GetVersionFromBuildLabel(string buildLabel)
      {
         try
         {
            var strings = buildLabel.Split(VersionSeparator, StringSplitOptions.RemoveEmptyEntries);

            return Version.Parse(strings[1].Substring(1) + "." + strings[2].Substring(5));
         }
         catch (Exception)
         {
            return null;
         }
      }
   }
}
