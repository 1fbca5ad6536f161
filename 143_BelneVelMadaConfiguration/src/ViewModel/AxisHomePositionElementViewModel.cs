/*
 * Builds editors for up to six home positions of one axis node, each with its tolerance. The
 * constructor picks a display name, then walks the node's property tree to the "Mada" node and its
 * "HomePositions" child. It wraps the "Position" and "Tolerance" properties of each child entry in
 * a double-typed property view model, filling the numbered slots in the order the entries come.
 * InitializeItems then hands out the six value slots followed by the six tolerance slots as the
 * item list.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// Class to display all homepositions and their tolerances for an axsis joint.
  /// </summary>
  public class AxisHomePositionElementViewModel : ItemsPropertyViewModel
  {
    public AxisHomePositionElementViewModel(IKinematicNode kinematicNode, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(kinematicNode, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // Without a controller the node's display name is used, except that the placeholder
      // "DefaultAxisName" becomes the localized "TxtAxis" text with the node's 1-based position in
      // the machine's node list; with a controller the identifier is used.
      if (kinematicNode.KinematicMachine.Controller == null)
      {
        // For example, the third node in the list that is still named "DefaultAxisName" gets the
        // TxtAxis text followed by " 3".
        Name = kinematicNode.DisplayName == "DefaultAxisName" ? string.Format("{0} {1}", ResolveResource("TxtAxis"), kinematicNode.KinematicMachine.KinematicNodes.IndexOf(kinematicNode) + 1) : kinematicNode.DisplayName;
      }
      else
      {
        Name = kinematicNode.GetIdentifier();
      }

      IPropertiesNode kinematicMachineProperties = kinematicNode.PropertiesRoot;
      IPropertiesNode mada = null;

      if (kinematicMachineProperties.ContainsNode("Mada"))
      {
        mada = kinematicMachineProperties.GetPropertiesNode("Mada");
      }

      // When either node in the path is absent the constructor returns here, so all twelve slots
      // stay null and FilterOnChilds keeps whatever the base set.
      if (mada == null)
      {
        return;
      }

      IPropertiesNode homePositions = null;

      if (mada.ContainsNode("HomePositions"))
      {
        homePositions = mada.GetPropertiesNode("HomePositions");
      }

      if (homePositions == null)
      {
        return;
      }

      // index counts the child entries: 0 fills the One slots, 1 the Two slots, and so on up to 5
      // for Six; entries from the seventh on are read but stored nowhere, and slots past the last
      // entry stay null.
      int index = 0;
      foreach (IPropertiesNode config in homePositions.Nodes)
      {
          // add homepostions to ui
          IPropertyDescription homeposition = config.GetProperty("Position");
          IPropertyDescription tolerance = config.GetProperty("Tolerance");

          if (index == 0)
          {
              // The first value's AutomationId reads "<Name> HomepositionValue1", while later
              // values use "<Name> Homeposition" with the number; every tolerance uses "<Name>
              // HomepositionTolerance" with the number.
              ValueOne = new PropertyViewModelGeneric<double>(homeposition, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} HomepositionValue{1}", Name, index + 1) };
              ToleranceOne = new PropertyViewModelGeneric<double>(tolerance, ServiceProvider, resolveResource, ParameterLockCondition) {AutomationId = string.Format("{0} HomepositionTolerance{1}", Name, index + 1)};
          }
          if (index == 1)
          {
              ValueTwo = new PropertyViewModelGeneric<double>(homeposition, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} Homeposition{1}", Name, index + 1) };
              ToleranceTwo = new PropertyViewModelGeneric<double>(tolerance, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} HomepositionTolerance{1}", Name, index + 1) };
          }
          if (index == 2)
          {
              ValueThree = new PropertyViewModelGeneric<double>(homeposition, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} Homeposition{1}", Name, index + 1) };
              ToleranceThree = new PropertyViewModelGeneric<double>(tolerance, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} HomepositionTolerance{1}", Name, index + 1) };
          }
          if (index == 3)
          {
              ValueFour = new PropertyViewModelGeneric<double>(homeposition, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} Homeposition{1}", Name, index + 1) };
              ToleranceFour = new PropertyViewModelGeneric<double>(tolerance, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} HomepositionTolerance{1}", Name, index + 1) };
          }
          if (index == 4)
          {
              ValueFive = new PropertyViewModelGeneric<double>(homeposition, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} Homeposition{1}", Name, index + 1) };
              ToleranceFive = new PropertyViewModelGeneric<double>(tolerance, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} HomepositionTolerance{1}", Name, index + 1) };
          }
          if (index == 5)
          {
              ValueSix = new PropertyViewModelGeneric<double>(homeposition, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} Homeposition{1}", Name, index + 1) };
              ToleranceSix = new PropertyViewModelGeneric<double>(tolerance, ServiceProvider, resolveResource, ParameterLockCondition) { AutomationId = string.Format("{0} HomepositionTolerance{1}", Name, index + 1) };
          }
          index++;
      }

      // Only reached when both property nodes exist.
      FilterOnChilds = false;
    }

    public PropertyViewModelGeneric<double> ToleranceFive { get; private set; }

    public PropertyViewModelGeneric<double> ToleranceFour { get; private set; }

    public PropertyViewModelGeneric<double> ToleranceOne { get; private set; }

    public PropertyViewModelGeneric<double> ToleranceSix { get; private set; }

    public PropertyViewModelGeneric<double> ToleranceThree { get; private set; }

    public PropertyViewModelGeneric<double> ToleranceTwo { get; private set; }

    public PropertyViewModelGeneric<double> ValueFive { get; private set; }

    public PropertyViewModelGeneric<double> ValueFour { get; private set; }

    public PropertyViewModelGeneric<double> ValueOne { get; private set; }

    public PropertyViewModelGeneric<double> ValueSix { get; private set; }

    public PropertyViewModelGeneric<double> ValueThree { get; private set; }

    public PropertyViewModelGeneric<double> ValueTwo { get; private set; }

    /// <summary>
    /// Returns all twelve slots in a fixed order, all values first, whether or not the constructor
    /// filled them.
    /// </summary>
    protected override IEnumerable<PropertyViewModel> InitializeItems()
    {
      yield return ValueOne;
      yield return ValueTwo;
      yield return ValueThree;
      yield return ValueFour;
      yield return ValueFive;
      yield return ValueSix;

      yield return ToleranceOne;
      yield return ToleranceTwo;
      yield return ToleranceThree;
      yield return ToleranceFour;
      yield return ToleranceFive;
      yield return ToleranceSix;
    }
  }
}
