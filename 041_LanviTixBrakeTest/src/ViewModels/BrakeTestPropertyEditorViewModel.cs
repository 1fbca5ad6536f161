/*
 * Exported through MEF as a property editor that claims brake test designators. Each selected
 * designator gets a fresh data accessor, and a change notification makes the view rebind to it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using Caliburn.Micro;
using LanviTix.BrakeTest.Interfaces;
using LanviTix.BrakeTest.Model;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.BrakeTest.ViewModels
{
    [Export(typeof(IPropertyEditor))]
    public class BrakeTestPropertyEditorViewModel : PropertyChangedBase, IPropertyEditor, INotifyPropertyChanged
    {
        public BrakeTestDataAccessor BrakeTestDataAccessor { get; private set; }

        public bool TranslateRotateVisibility { get; set; }

        public bool DefinesName => false;

        public bool CanHandle(object obj)
        {
            return obj is IBrakeTestDesignator;
        }
        
        public void Initialize()
        {
        }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            // Any other item leaves the previous accessor in place.
            var system = item as IBrakeTestDesignator;

            if (system == null)
            {
                return;
            }

            // Each selection builds a new accessor, whose constructor also writes the loaded
            // settings to the object store.
            BrakeTestDataAccessor = new BrakeTestDataAccessor(system.ControllerId);
            NotifyOfPropertyChange(nameof(BrakeTestDataAccessor));
        }

        public void SetFilter(string FilterText)
        {
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }
    }
}
