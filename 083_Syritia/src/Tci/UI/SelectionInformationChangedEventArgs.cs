/*
 * Immutable event data that pairs a chosen DTM proxy with a flag for applying it to all instances.
 * DtmSelectionControl raises it with the checkbox state, and ProjectViewControl always passes
 * false.
 */
using System;
using Syritia.Fdt.Container;

namespace Syritia.Tci.UI
{
  public class SelectionInformationChangedEventArgs : EventArgs
  {
    // Dtm to be applied to current selected device/subsystem/module
    private readonly IDtmProxy selectedDtmProxy;
    private readonly  bool selectDtmForAllInstances;

    public IDtmProxy SelectedDtmProxy
    {
      get { return selectedDtmProxy; }
    }

    public bool SelectDtmForAllInstances
    {
      get { return selectDtmForAllInstances; }
    }

    public SelectionInformationChangedEventArgs(IDtmProxy selectedDtmProxy, bool selectDtmForAllInstances)
    {
      // May be null, for example when DtmSelectionControl has no usable proxies to select.
      this.selectedDtmProxy = selectedDtmProxy;
      this.selectDtmForAllInstances = selectDtmForAllInstances;
    }
  }
}
