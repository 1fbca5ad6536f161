/*
 * Captures the screen area under the current process's main window, clipped to the virtual screen
 * size, and saves it as screenshot.png in the report directory. Any failure is written to the log
 * rather than reaching the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using IO = System.IO;

namespace BelneVel.AFApplicationCore.Reporting
{
    /// <summary>
    /// Erstellt einen Screenshot vom aktiven Fenster.
    /// </summary>
    public class ScreenshotAction : IReportAction
    {
        public void CreateItem(string directory, IReportLog log)
        {
            Process process = null;
            try
            {
                process = Process.GetCurrentProcess();

                // The cast throws if the handle belongs to a control that is not a Form, and the
                // outer catch logs that. A minimized or unresolved window yields no screenshot.
                Form mainForm = (Form)Control.FromHandle(process.MainWindowHandle);
                if (mainForm == null || mainForm.WindowState == FormWindowState.Minimized)
                {
                    return; //during startup main window handle may not detected
                }

				Size screenSize = SystemInformation.VirtualScreen.Size;

                int width = mainForm.Width;
                int height = mainForm.Height;
                int x = mainForm.Left;
                int y = mainForm.Top;

                // Clipping example: Left -8 and Width 1936 give x 0 and width 1928. On a 1920-wide
                // screen, the next check then cuts width to 1920.
                if (x < 0)
                {
                    width += x;
					x = 0;
                }

				if (x + width > screenSize.Width)
				{
					width = (screenSize.Width - x);
				}

                if (y < 0)
                {
                    height += y;
					y = 0;
                }

				if (y + height > screenSize.Height)
				{
					height = (screenSize.Height - y);
				}

                // A window lying fully off screen leaves width or height at zero or below, so the
                // Bitmap constructor throws and the outer catch logs it.
                Bitmap bmp = new Bitmap(width, height);
                using (Graphics gr = Graphics.FromImage(bmp))
                {
                    try
                    {
                        gr.CopyFromScreen(x, y, 0, 0, new Size(width, height));
                    }
                    catch (Win32Exception ex) // Thrown if no window is visible or screen resolution changed during capturing.
                    {
                        log.Write(string.Format("ScreenshotAction: Error taking Screenshot, Exception: {0}{1}", ex, Environment.NewLine));
                    }
                }

                // Runs even after a failed capture, so an empty bitmap may still be saved.
                try
                {
                    bmp.Save(IO.Path.Combine(directory, "screenshot.png"), ImageFormat.Png);
                }
                catch (IO.IOException ex)
                {
                    log.Write(string.Format("ScreenshotAction: Error saving Screenshot, Exception: {0}{1}", ex, Environment.NewLine));
                }
            }
            catch (Exception ex)
            {
                log.Write("ScreenshotAction: An error while determining the area of the desktop to take the Screenshot. Exception: " + ex.Message + Environment.NewLine);
            }
            finally
            {
                // Runs on every path, including the early return for a missing window.
                if (process != null)
                {
                    process.Dispose();
                }
            }
        }
    }
}
