/*
 * Models the KRL TARGET_PT_MODE struct as a KrlTypedStruct with seven nullable
 * KrlTargetPointValues components, ORI and E1 through E6. Each property's KrlComponent attribute
 * gives its KRL name and an Order from 0 for ORI to 6 for E6, and each setter passes its field by
 * reference, with the property name, to the inherited ChangeComponent. FromString parses KRL
 * aggregate text through Statements.FromString and hands the result to FromAggregate, which fills
 * a new instance through the inherited InitializeFrom.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
  using Statements = BelneVel.Krl2.Statements;

  [KrlTypeName("TARGET_PT_MODE")]
  public class KrlTargetPointMode : KrlTypedStruct, IKrlTargetPointMode
  {
    private KrlTargetPointValues? e1;
    private KrlTargetPointValues? e2;
    private KrlTargetPointValues? e3;
    private KrlTargetPointValues? e4;
    private KrlTargetPointValues? e5;
    private KrlTargetPointValues? e6;
    private KrlTargetPointValues? ori;

    [KrlComponent("ORI", Order = 0)]
    public KrlTargetPointValues? Ori
    {
      get => ori;
      set => ChangeComponent(ref ori, value, nameof(Ori));
    }

    [KrlComponent("E1", Order = 1)]
    public KrlTargetPointValues? E1
    {
      get => e1;
      set => ChangeComponent(ref e1, value, nameof(E1));
    }

    [KrlComponent("E2", Order = 2)]
    public KrlTargetPointValues? E2
    {

      get => e2;
      set => ChangeComponent(ref e2, value, nameof(E2));
    }

    [KrlComponent("E3", Order = 3)]
    public KrlTargetPointValues? E3
    {

      get => e3;
      set => ChangeComponent(ref e3, value, nameof(E3));
    }

    [KrlComponent("E4", Order = 4)]
    public KrlTargetPointValues? E4
    {

      get => e4;
      set => ChangeComponent(ref e4, value, nameof(E4));
    }

    [KrlComponent("E5", Order = 5)]
    public KrlTargetPointValues? E5
    {

      get => e5;
      set => ChangeComponent(ref e5, value, nameof(E5));
    }

    [KrlComponent("E6", Order = 6)]
    public KrlTargetPointValues? E6
    {

      get => e6;
      set => ChangeComponent(ref e6, value, nameof(E6));
    }

    /// <summary>
    /// A null aggregate is rejected before an instance is built, so InitializeFrom never receives
    /// null from here.
    /// </summary>
    public static KrlTargetPointMode FromAggregate(IKrlAggregate aggregate)
    {
      if (aggregate == null)
        throw new ArgumentNullException(nameof(aggregate));

      var s = new KrlTargetPointMode();
      s.InitializeFrom(aggregate);
      return s;
    }

    public static KrlTargetPointMode FromString(string aggregateCode)
    {
      if (aggregateCode == null)
        throw new ArgumentNullException(nameof(aggregateCode));

      return FromAggregate(Statements.FromString<IKrlAggregate>(aggregateCode));
    }
  }
}
