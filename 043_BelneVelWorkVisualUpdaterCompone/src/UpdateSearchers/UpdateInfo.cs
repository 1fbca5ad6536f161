/*
 * Describes one offered update: the searcher that found it, its version and display name, and
 * where to get it. It also carries a Tag and download flag that a searcher may set for its own
 * later use.
 */
using JetBrains.Annotations;

using BelneVel.CoreUtil.Configuration;

using System;

namespace BelneVel.WorkVisualUpdaterComponent.UpdateSearchers
{
   public class UpdateInfo
   {
      public UpdateInfo([NotNull] IUpdateSearcher searcher, [NotNull] System.Version version, [NotNull] string versionName, [NotNull] string source)
      {
         // Every required argument is checked, so a null throws before any property is set.
         Searcher = searcher ?? throw new ArgumentNullException(nameof(searcher));
         Source = source ?? throw new ArgumentNullException(nameof(source));
         VersionName = versionName ?? throw new ArgumentNullException(nameof(versionName));
         Version = version ?? throw new ArgumentNullException(nameof(version));

         // A fixed prefix is cut from the start of the display name; only the shown name changes,
         // not Version.
         if (VersionName.StartsWith("LANDALIA."))
         {
            VersionName = VersionName.Substring("LANDALIA.".Length);
         }
      }

      public IUpdateSearcher Searcher { get; }

      public string Source { get; }

      public System.Version Version { get; }

      public string VersionName { get; }

      public object Tag { get; set; }
      public bool NeedDownload { get; set; }
   }
}
