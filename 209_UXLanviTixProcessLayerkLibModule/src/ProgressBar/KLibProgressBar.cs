/*
 * Reports the progress of a conversion step and a serialization step through the busy dialog of
 * its BusyScope base. The setup methods reset the counters and open the dialog for a task. During
 * conversion, UpdateConverterComponent is called once per component and UpdateConverterProgressBar
 * once per counted element. The element total stored at setup also scales the serialization
 * estimate, so SetupConverterProgressBar must run before either update method.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.ProgressBar
{
    public class KLibProgressBar : BusyScope
    {
        private int _componentCounter;
        private string _componentName;
        private int _componentsCount;
        private int _converterProgressCount;
        private int _converterProgressCounter;

        public KLibProgressBar(bool showProgressBarDialog, string progressBarDialogTitle, IApplication application) : base(showProgressBarDialog, progressBarDialogTitle, application)
        {

        }
        public void SetupConverterProgressBar(Task task, IList<ISimComponent> components)
        {
            // A null list leaves the counters as they were and shows no dialog.
            if (components == null)
                return;

            _converterProgressCounter = 0;
            _componentsCount = components.Count;
            _componentCounter = 0;
            _converterProgressCount = components.CountOfTrianglesAndLines();
            ShowDialog(task);
        }
        public void UpdateConverterProgressBar()
        {
            try
            {
                _converterProgressCounter++;
                // Only every 10000th call refreshes the dialog and requests a render; with a total
                // of 50000, call 10000 shows 20%.
                if ((_converterProgressCounter%10000) == 0)
                {
                    UpdateProgress(string.Format(Resources.ConversionProgressBarStatus2,
                        _componentName, _componentCounter, _componentsCount), (_converterProgressCounter / (double) _converterProgressCount) * 100);
                    IoC.Get<IRenderService>().RequestRender();
                }
            }
            catch (Exception e)
            {
                // ignored
            }
        }

        public void UpdateSerializationProgressBar(string filename)
        {
            try
            {
                double fileSizeOld = -1;
                // Polls the file size once a second for at most 1000 polls and stops as soon as
                // two consecutive reads return the same size.
                for (var ctr = 0; ctr < 1000; ctr++)
                {
                    Thread.Sleep(1000);
                    long fileSize = new System.IO.FileInfo(filename).Length;
                    UpdateProgress(Resources.SerializationProgressBarStatus,
                        ((fileSize) / (_converterProgressCount * 78.8)) * 100);
                    IoC.Get<IRenderService>().RequestRender();
                    if (fileSizeOld.Equals(fileSize))
                    {
                        break;
                    }
                    fileSizeOld = fileSize;
                }
            }
            catch (Exception e)
            {
                // ignored
            }
        }
        public void SetupSerializationProgressBar(Task task)
        {
            ShowDialog(task);
        }

        /// <summary>
        /// Sets the name and the 1-based index that appear in the status text of the next refresh.
        /// </summary>
        public void UpdateConverterComponent(string name)
        {
            _componentName = name;
            _componentCounter++;
        }
    }
}
