/*
 * A disposable tab page that is itself a DTM control. It creates child controls of type T by name,
 * with overloads for an optional unit, tooltip and WinForms dock style.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface
{
    public interface IDtmTabPage : IDtmControl, IDisposable
    {
        T Create<T>(string name) where T : class, IDtmControl;

        T Create<T>(string name, DockStyle dockStyle) where T : class, IDtmControl;

        T Create<T>(string name, string unit) where T : class, IDtmControl;

        T Create<T>(string name, string unit, string tooltip) where T : class, IDtmControl;

        T Create<T>(string name, string unit, string tooltip, DockStyle dockStyle) where T : class, IDtmControl;
    }
}
