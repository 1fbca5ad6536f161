namespace BelneVel.AFApplicationCore.Prerequisites
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Checks the prerequisites of a program before it starts. Solving them needs administrator rights, so the
    /// program starts an elevated copy of itself with <see cref="InstallPrerequisitesArgument"/>, which calls
    /// <see cref="InstallPrerequisites"/> and exits with 0 on success.
    /// </summary>
    public class GenericPrerequisitesCheck
    {
        /// <summary>
        /// Gets the command line argument that makes the program install its prerequisites and exit.
        /// </summary>
        public string InstallPrerequisitesArgument => "installPrerequisites";

        /// <summary>
        /// Gets the prerequisites of the program; the core itself has none.
        /// </summary>
        public virtual IEnumerable<IPrerequisite> GetPrerequisites()
        {
            return Enumerable.Empty<IPrerequisite>();
        }

        /// <summary>
        /// Solves every prerequisite that is not fulfilled.
        /// </summary>
        public void InstallPrerequisites()
        {
            foreach (IPrerequisite prerequisite in GetPrerequisites().Where(p => !p.Check().IsFulfilled))
            {
                prerequisite.Solve();
            }
        }

        /// <summary>
        /// Returns true if all prerequisites are fulfilled, if need be after installing them in an elevated copy
        /// of the program. Otherwise the missing prerequisites are shown and false is returned: the program must
        /// not start.
        /// </summary>
        public bool EnsureFulfilledPrerequisites()
        {
            if (GetUnfulfilled().Count == 0)
            {
                return true;
            }

            InstallElevated();
            List<PrerequisiteCheckResult> unfulfilled = GetUnfulfilled();
            if (unfulfilled.Count == 0)
            {
                return true;
            }

            string text = string.Join(Environment.NewLine, unfulfilled.Select(r => r.Message).Where(m => !string.IsNullOrEmpty(m)));
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Runs the program elevated with the install argument and waits for it. The user may decline the
        /// elevation; the prerequisites are checked again afterwards in any case.
        /// </summary>
        private void InstallElevated()
        {
            try
            {
                var startInfo = new ProcessStartInfo(Assembly.GetEntryAssembly().Location, InstallPrerequisitesArgument)
                {
                    UseShellExecute = true,
                    Verb = "runas",
                };
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                }
            }
            catch (Win32Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        private List<PrerequisiteCheckResult> GetUnfulfilled()
        {
            return GetPrerequisites().Select(p => p.Check()).Where(r => !r.IsFulfilled).ToList();
        }
    }
}
