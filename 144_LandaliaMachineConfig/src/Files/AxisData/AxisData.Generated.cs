/*
 * Wraps parts of an axis-data XML document in typed classes, each holding one XElement through
 * XElementBase. Every class can be built three ways: a parameterless constructor uses a fixed name
 * in AxisDataDocument.DefaultNamespace, a name constructor creates a new element, and an element
 * constructor wraps an existing one, and the first two end in the third. Child elements are
 * reached through XElementReference or XElementSequence fields, each given the child's name, a
 * factory that wraps a found XElement in the matching class, and a callback that inserts a new
 * child among its siblings. Numeric attributes go through XAttributeTypedValueReference<double>
 * fields exposed as double? properties, so the wrapped XElement is the only state.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisData {

  /// <summary>
  /// Wraps a gear element whose children are placed in the order DynamicLimits, TorqueCharLine,
  /// Friction, IgnoreTorqueFrom. This order comes from the insertion callbacks in the element
  /// constructor, not from the order of the fields or properties, which list them differently.
  /// </summary>
  public class GearTypeElement : XElementBase {
    private readonly XElementReference<GearDynamicLimitsTypeElement> dynamicLimits;
    private readonly XElementReference<FrictionTypeElement> friction;
    private readonly XElementReference<IgnoreTorqueFromTypeElement> ignoreTorqueFrom;
    private readonly XElementReference<TorqueCharLineElement> torqueCharLine;
    /// <summary>
    /// For example, new GearTypeElement() creates a parentless element named Gear in the default
    /// namespace, passes it through the name constructor, and then runs the element constructor,
    /// which sets up the four child references.
    /// </summary>
    public GearTypeElement() : this(AxisDataDocument.DefaultNamespace + "Gear") {
    }
    public GearTypeElement(XName name) : this(new XElement(name)) {
    }
    /// <summary>
    /// Child names are built from Namespace, a base-class member, not from
    /// AxisDataDocument.DefaultNamespace directly. The references are set up in this order because
    /// each later callback captures the name variables declared before it, so moving a block up
    /// would not compile.
    /// </summary>
    public GearTypeElement(XElement element) : base(element) {
      var dynamicLimitsElementName = Namespace + "DynamicLimits";
      // DynamicLimits is the first child of a gear, so a new one is inserted with AddFirst and
      // needs no sibling names.
      dynamicLimits = new XElementReference<GearDynamicLimitsTypeElement>(element, dynamicLimitsElementName, x => new GearDynamicLimitsTypeElement(x), (p, e) => p.AddFirst(e));
      var torqueCharLineElementName = Namespace + "TorqueCharLine";
      // AddAfter gets the names of every child that comes before this one; for TorqueCharLine that
      // is DynamicLimits alone.
      torqueCharLine = new XElementReference<TorqueCharLineElement>(element, torqueCharLineElementName, x => new TorqueCharLineElement(x), (p, e) => p.AddAfter(e, dynamicLimitsElementName));
      var frictionElementName = Namespace + "Friction";
      friction = new XElementReference<FrictionTypeElement>(element, frictionElementName, x => new FrictionTypeElement(x), (p, e) => p.AddAfter(e, dynamicLimitsElementName, torqueCharLineElementName));
      var ignoreTorqueFromElementName = Namespace + "IgnoreTorqueFrom";
      // IgnoreTorqueFrom lists all three other child names, which makes it the last child of a
      // gear; a new child type added here would need its name added to the callbacks of those that
      // follow it.
      ignoreTorqueFrom = new XElementReference<IgnoreTorqueFromTypeElement>(element, ignoreTorqueFromElementName, x => new IgnoreTorqueFromTypeElement(x), (p, e) => p.AddAfter(e, dynamicLimitsElementName, torqueCharLineElementName, frictionElementName));
    }
    public GearDynamicLimitsTypeElement DynamicLimits {
      get => dynamicLimits.Value;
      set => dynamicLimits.Value = value;
    }
    public FrictionTypeElement Friction {
      get => friction.Value;
      set => friction.Value = value;
    }
    public IgnoreTorqueFromTypeElement IgnoreTorqueFrom {
      get => ignoreTorqueFrom.Value;
      set => ignoreTorqueFrom.Value = value;
    }
    public TorqueCharLineElement TorqueCharLine {
      get => torqueCharLine.Value;
      set => torqueCharLine.Value = value;
    }
    /// <summary>
    /// Each Create method goes through the same reference as its property, so the result uses the
    /// element name, factory and insertion callback set in the constructor.
    /// </summary>
    public GearDynamicLimitsTypeElement CreateDynamicLimits() => dynamicLimits.Create();
    public FrictionTypeElement CreateFriction() => friction.Create();
    public IgnoreTorqueFromTypeElement CreateIgnoreTorqueFrom() => ignoreTorqueFrom.Create();
    public TorqueCharLineElement CreateTorqueCharLine() => torqueCharLine.Create();
  }

  /// <summary>
  /// Holds a list of Axis child elements. Axis is the only child kind this type declares, so the
  /// insertion callback uses AddFirst with no sibling names.
  /// </summary>
  public class IgnoreTorqueFromTypeElement : XElementBase {
    private readonly XElementSequence<AxisElement> axis;
    /// <summary>
    /// The property returns the XElementSequence field itself, typed as ICollection, not a copy of
    /// it.
    /// </summary>
    public ICollection<AxisElement> Axis {
      get => axis;
    }
    public AxisElement CreateAxis() => axis.Create();
    public IgnoreTorqueFromTypeElement() : this(AxisDataDocument.DefaultNamespace + "IgnoreTorqueFrom") {
    }
    public IgnoreTorqueFromTypeElement(XName name) : this(new XElement(name)) {
    }
    public IgnoreTorqueFromTypeElement(XElement element) : base(element) {
      var axisElementName = Namespace + "Axis";
      axis = new XElementSequence<AxisElement>(element, axisElementName, x => new AxisElement(x), (p, e) => p.AddFirst(e));
    }
  }

  /// <summary>
  /// Holds three inertia values as the attributes xx, yy and zz, each read and written on its own.
  /// The attribute names are given as plain strings, without the namespace used for child element
  /// names.
  /// </summary>
  public class InertiaTypeElement : XElementBase {
    private readonly XAttributeTypedValueReference<double> xx;
    private readonly XAttributeTypedValueReference<double> yy;
    private readonly XAttributeTypedValueReference<double> zz;
    public double? Xx {
      get => xx.Value;
      set => xx.Value = value;
    }
    public double? Yy {
      get => yy.Value;
      set => yy.Value = value;
    }
    public double? Zz {
      get => zz.Value;
      set => zz.Value = value;
    }
    public InertiaTypeElement() : this(AxisDataDocument.DefaultNamespace + "Inertia") {
    }
    public InertiaTypeElement(XName name) : this(new XElement(name)) {
    }
    public InertiaTypeElement(XElement element) : base(element) {
      xx = new XAttributeTypedValueReference<double>(element, "xx");
      yy = new XAttributeTypedValueReference<double>(element, "yy");
      zz = new XAttributeTypedValueReference<double>(element, "zz");
    }
  }

  /// <summary>
  /// Holds a mass as the single attribute m.
  /// </summary>
  public class MassTypeElement : XElementBase {
    private readonly XAttributeTypedValueReference<double> m;
    public double? M {
      get => m.Value;
      set => m.Value = value;
    }
    public MassTypeElement() : this(AxisDataDocument.DefaultNamespace + "Mass") {
    }
    public MassTypeElement(XName name) : this(new XElement(name)) {
    }
    public MassTypeElement(XElement element) : base(element) {
      m = new XAttributeTypedValueReference<double>(element, "m");
    }
  }

  /// <summary>
  /// The attribute names differ in case from the property names: MaxEkin maps to MaxEKin and
  /// TrqRate_Em to TrqRate_EM. XML names are case-sensitive, so the strings in the constructor
  /// decide which attributes are found, and renaming a property does not change the XML.
  /// </summary>
  public class MotorDynamicLimitsTypeElement : XElementBase {
    private readonly XAttributeTypedValueReference<double> s;
    private readonly XAttributeTypedValueReference<double> maxEkin;
    private readonly XAttributeTypedValueReference<double> trqRate_Em;
    public double? S {
      get => s.Value;
      set => s.Value = value;
    }
    public double? MaxEkin {
      get => maxEkin.Value;
      set => maxEkin.Value = value;
    }
    public double? TrqRate_Em {
      get => trqRate_Em.Value;
      set => trqRate_Em.Value = value;
    }
    /// <summary>
    /// The default name DynamicLimits is the same name MotorTypeElement uses for this child.
    /// </summary>
    public MotorDynamicLimitsTypeElement() : this(AxisDataDocument.DefaultNamespace + "DynamicLimits") {
    }
    public MotorDynamicLimitsTypeElement(XName name) : this(new XElement(name)) {
    }
    public MotorDynamicLimitsTypeElement(XElement element) : base(element) {
      s = new XAttributeTypedValueReference<double>(element, "S");
      maxEkin = new XAttributeTypedValueReference<double>(element, "MaxEKin");
      trqRate_Em = new XAttributeTypedValueReference<double>(element, "TrqRate_EM");
    }
  }

  /// <summary>
  /// Motor children are ordered DynamicLimits then CustomSpeedTorqueData, as set by the callbacks
  /// below; the fields and properties list them the other way round.
  /// </summary>
  public class MotorTypeElement : XElementBase {
    private readonly XElementReference<CustomSpeedTorqueDataElement> customSpeedTorqueData;
    private readonly XElementReference<MotorDynamicLimitsTypeElement> dynamicLimits;
    public MotorTypeElement() : this(AxisDataDocument.DefaultNamespace + "Motor") {
    }
    public MotorTypeElement(XName name) : this(new XElement(name)) {
    }
    /// <summary>
    /// DynamicLimits here is wrapped as MotorDynamicLimitsTypeElement, not the gear type used under
    /// the same child name; the factory passed to each reference decides which class wraps a found
    /// element.
    /// </summary>
    public MotorTypeElement(XElement element) : base(element) {
      var dynamicLimitsElementName = Namespace + "DynamicLimits";
      dynamicLimits = new XElementReference<MotorDynamicLimitsTypeElement>(element, dynamicLimitsElementName, x => new MotorDynamicLimitsTypeElement(x), (p, e) => p.AddFirst(e));
      var customSpeedTorqueDataElementName = Namespace + "CustomSpeedTorqueData";
      customSpeedTorqueData = new XElementReference<CustomSpeedTorqueDataElement>(element, customSpeedTorqueDataElementName, x => new CustomSpeedTorqueDataElement(x), (p, e) => p.AddAfter(e, dynamicLimitsElementName));
    }
    public CustomSpeedTorqueDataElement CustomSpeedTorqueData {
      get => customSpeedTorqueData.Value;
      set => customSpeedTorqueData.Value = value;
    }
    public MotorDynamicLimitsTypeElement DynamicLimits {
      get => dynamicLimits.Value;
      set => dynamicLimits.Value = value;
    }
    public CustomSpeedTorqueDataElement CreateCustomSpeedTorqueData() => customSpeedTorqueData.Create();
    public MotorDynamicLimitsTypeElement CreateDynamicLimits() => dynamicLimits.Create();
  }

  /// <summary>
  /// Children are ordered CouplingFactor, Mass, CM-Frame, Inertia. The last three follow the same
  /// order as in RigidBodyTypeElement, with CouplingFactor put in front of them.
  /// </summary>
  public class PassiveGeometryTypeElement : XElementBase {
    private readonly XElementReference<CouplingFactorElement> couplingFactor;
    private readonly XElementReference<MassTypeElement> mass;
    private readonly XElementReference<FrameTypeElement> cmFrame;
    private readonly XElementReference<InertiaTypeElement> inertia;
    public CouplingFactorElement CouplingFactor {
      get => couplingFactor.Value;
      set => couplingFactor.Value = value;
    }
    public CouplingFactorElement CreateCouplingFactor() => couplingFactor.Create();
    public MassTypeElement Mass {
      get => mass.Value;
      set => mass.Value = value;
    }
    public MassTypeElement CreateMass() => mass.Create();
    public FrameTypeElement CmFrame {
      get => cmFrame.Value;
      set => cmFrame.Value = value;
    }
    public FrameTypeElement CreateCmFrame() => cmFrame.Create();
    public InertiaTypeElement Inertia {
      get => inertia.Value;
      set => inertia.Value = value;
    }
    public InertiaTypeElement CreateInertia() => inertia.Create();
    public PassiveGeometryTypeElement() : this(AxisDataDocument.DefaultNamespace + "PassiveGeometry") {
    }
    public PassiveGeometryTypeElement(XName name) : this(new XElement(name)) {
    }
    public PassiveGeometryTypeElement(XElement element) : base(element) {
      var couplingFactorElementName = Namespace + "CouplingFactor";
      couplingFactor = new XElementReference<CouplingFactorElement>(element, couplingFactorElementName, x => new CouplingFactorElement(x), (p, e) => p.AddFirst(e));
      var massElementName = Namespace + "Mass";
      mass = new XElementReference<MassTypeElement>(element, massElementName, x => new MassTypeElement(x), (p, e) => p.AddAfter(e, couplingFactorElementName));
      // The XML name contains a hyphen, CM-Frame, while the field and property are cmFrame and
      // CmFrame; this child is wrapped as FrameTypeElement.
      var cmFrameElementName = Namespace + "CM-Frame";
      cmFrame = new XElementReference<FrameTypeElement>(element, cmFrameElementName, x => new FrameTypeElement(x), (p, e) => p.AddAfter(e, couplingFactorElementName, massElementName));
      var inertiaElementName = Namespace + "Inertia";
      inertia = new XElementReference<InertiaTypeElement>(element, inertiaElementName, x => new InertiaTypeElement(x), (p, e) => p.AddAfter(e, couplingFactorElementName, massElementName, cmFrameElementName));
    }
  }

  /// <summary>
  /// A platform holds Geometry then AdditionalLoad, with Geometry wrapped as RigidBodyTypeElement.
  /// </summary>
  public class PlatformElement : XElementBase {
    private readonly XElementReference<RigidBodyTypeElement> geometry;
    private readonly XElementReference<AdditionalLoadTypeElement> additionalLoad;
    public RigidBodyTypeElement Geometry {
      get => geometry.Value;
      set => geometry.Value = value;
    }
    public RigidBodyTypeElement CreateGeometry() => geometry.Create();
    public AdditionalLoadTypeElement AdditionalLoad {
      get => additionalLoad.Value;
      set => additionalLoad.Value = value;
    }
    public AdditionalLoadTypeElement CreateAdditionalLoad() => additionalLoad.Create();
    public PlatformElement() : this(AxisDataDocument.DefaultNamespace + "Platform") {
    }
    public PlatformElement(XName name) : this(new XElement(name)) {
    }
    public PlatformElement(XElement element) : base(element) {
      var geometryElementName = Namespace + "Geometry";
      // Geometry comes first, so AddFirst is used; AdditionalLoad below names Geometry as the
      // sibling that must come before it.
      geometry = new XElementReference<RigidBodyTypeElement>(element, geometryElementName, x => new RigidBodyTypeElement(x), (p, e) => p.AddFirst(e));
      var additionalLoadElementName = Namespace + "AdditionalLoad";
      additionalLoad = new XElementReference<AdditionalLoadTypeElement>(element, additionalLoadElementName, x => new AdditionalLoadTypeElement(x), (p, e) => p.AddAfter(e, geometryElementName));
    }
  }

  /// <summary>
  /// Children are ordered Mass, CM-Frame, Inertia by the callbacks in the element constructor.
  /// StaticRigidBodyElement reuses this whole layout.
  /// </summary>
  public class RigidBodyTypeElement : XElementBase {
    private readonly XElementReference<MassTypeElement> mass;
    private readonly XElementReference<FrameTypeElement> cmFrame;
    private readonly XElementReference<InertiaTypeElement> inertia;
    public MassTypeElement Mass {
      get => mass.Value;
      set => mass.Value = value;
    }
    public MassTypeElement CreateMass() => mass.Create();
    public FrameTypeElement CmFrame {
      get => cmFrame.Value;
      set => cmFrame.Value = value;
    }
    public FrameTypeElement CreateCmFrame() => cmFrame.Create();
    public InertiaTypeElement Inertia {
      get => inertia.Value;
      set => inertia.Value = value;
    }
    public InertiaTypeElement CreateInertia() => inertia.Create();
    /// <summary>
    /// The default name Geometry matches the child name PlatformElement uses for this type;
    /// StaticRigidBodyElement supplies its own name through the name constructor instead.
    /// </summary>
    public RigidBodyTypeElement() : this(AxisDataDocument.DefaultNamespace + "Geometry") {
    }
    public RigidBodyTypeElement(XName name) : this(new XElement(name)) {
    }
    public RigidBodyTypeElement(XElement element) : base(element) {
      var massElementName = Namespace + "Mass";
      mass = new XElementReference<MassTypeElement>(element, massElementName, x => new MassTypeElement(x), (p, e) => p.AddFirst(e));
      var cmFrameElementName = Namespace + "CM-Frame";
      cmFrame = new XElementReference<FrameTypeElement>(element, cmFrameElementName, x => new FrameTypeElement(x), (p, e) => p.AddAfter(e, massElementName));
      var inertiaElementName = Namespace + "Inertia";
      inertia = new XElementReference<InertiaTypeElement>(element, inertiaElementName, x => new InertiaTypeElement(x), (p, e) => p.AddAfter(e, massElementName, cmFrameElementName));
    }
  }

  /// <summary>
  /// Holds one speed and torque pair as two attributes on one element; the two references are
  /// separate, so either value can be set without the other.
  /// </summary>
  public class SpeedTorqueElement : XElementBase {
    private readonly XAttributeTypedValueReference<double> speed;
    private readonly XAttributeTypedValueReference<double> torque;
    public SpeedTorqueElement() : this(AxisDataDocument.DefaultNamespace + "SpeedTorque") {
    }
    public SpeedTorqueElement(XName name) : this(new XElement(name)) {
    }
    public SpeedTorqueElement(XElement element) : base(element) {
      speed = new XAttributeTypedValueReference<double>(element, "Speed");
      torque = new XAttributeTypedValueReference<double>(element, "Torque");
    }
    public double? Speed {
      get => speed.Value;
      set => speed.Value = value;
    }
    public double? Torque {
      get => torque.Value;
      set => torque.Value = value;
    }
  }

  /// <summary>
  /// Reuses every RigidBodyTypeElement child and its order, changing only the default element name
  /// to StaticRigidBody.
  /// </summary>
  public class StaticRigidBodyElement : RigidBodyTypeElement {
    public StaticRigidBodyElement() : this(AxisDataDocument.DefaultNamespace + "StaticRigidBody") {
    }
    /// <summary>
    /// Passes the name straight to the base name constructor, which creates the element, instead of
    /// chaining to this class's own element constructor as the other classes do; either way the
    /// base element constructor ends up wrapping a new element.
    /// </summary>
    public StaticRigidBodyElement(XName name) : base(name) {
    }
    public StaticRigidBodyElement(XElement element) : base(element) {
    }

    /// <summary>
    /// Returns a new parentless instance with the default name on each call, not a shared one, so
    /// changes to one result do not show up in another.
    /// </summary>
    public static StaticRigidBodyElement Empty() => new StaticRigidBodyElement();
  }

  /// <summary>
  /// Adds only constructors to BaseTorqueCharLineTypeElement, giving it the default name
  /// TorqueCharLine, which is also the name GearTypeElement uses for this child. All content access
  /// comes from the base class.
  /// </summary>
  public class TorqueCharLineElement : BaseTorqueCharLineTypeElement {
    public TorqueCharLineElement() : this(AxisDataDocument.DefaultNamespace + "TorqueCharLine") {
    }
    /// <summary>
    /// Unlike StaticRigidBodyElement, this chains through this class's own element constructor,
    /// which then calls the base element constructor.
    /// </summary>
    public TorqueCharLineElement(XName name) : this(new XElement(name)) {
    }
    public TorqueCharLineElement(XElement element) : base(element) {
    }
  }

  /// <summary>
  /// Holds seven attributes, x1 to x7, on an element named x-Axis, each read and written on its
  /// own; this class does not check that all seven are present or that they form any order.
  /// </summary>
  public class XAxisTorqueCharLineElement : XElementBase {
    private readonly XAttributeTypedValueReference<double> x1;
    private readonly XAttributeTypedValueReference<double> x2;
    private readonly XAttributeTypedValueReference<double> x3;
    private readonly XAttributeTypedValueReference<double> x4;
    private readonly XAttributeTypedValueReference<double> x5;
    private readonly XAttributeTypedValueReference<double> x6;
    private readonly XAttributeTypedValueReference<double> x7;
    public XAxisTorqueCharLineElement() : this(AxisDataDocument.DefaultNamespace + "x-Axis") {
    }
    public XAxisTorqueCharLineElement(XName name) : this(new XElement(name)) {
    }
    /// <summary>
    /// The attribute names are lower-case with a digit, while the properties are X1 to X7, so the
    /// strings here decide which attributes are found.
    /// </summary>
    public XAxisTorqueCharLineElement(XElement element) : base(element) {
      x1 = new XAttributeTypedValueReference<double>(element, "x1");
      x2 = new XAttributeTypedValueReference<double>(element, "x2");
      x3 = new XAttributeTypedValueReference<double>(element, "x3");
      x4 = new XAttributeTypedValueReference<double>(element, "x4");
      x5 = new XAttributeTypedValueReference<double>(element, "x5");
      x6 = new XAttributeTypedValueReference<double>(element, "x6");
      x7 = new XAttributeTypedValueReference<double>(element, "x7");
    }
    public double? X1 {
      get => x1.Value;
      set => x1.Value = value;
    }
    public double? X2 {
      get => x2.Value;
      set => x2.Value = value;
    }
    public double? X3 {
      get => x3.Value;
      set => x3.Value = value;
    }
    public double? X4 {
      get => x4.Value;
      set => x4.Value = value;
    }
    public double? X5 {
      get => x5.Value;
      set => x5.Value = value;
    }
    public double? X6 {
      get => x6.Value;
      set => x6.Value = value;
    }
    public double? X7 {
      get => x7.Value;
      set => x7.Value = value;
    }
  }

  /// <summary>
  /// Mirrors XAxisTorqueCharLineElement for an element named y-Axis, with seven separate attributes
  /// y1 to y7 and no check that they are present together.
  /// </summary>
  public class YAxisTorqueCharLineElement : XElementBase {
    private readonly XAttributeTypedValueReference<double> y1;
    private readonly XAttributeTypedValueReference<double> y2;
    private readonly XAttributeTypedValueReference<double> y3;
    private readonly XAttributeTypedValueReference<double> y4;
    private readonly XAttributeTypedValueReference<double> y5;
    private readonly XAttributeTypedValueReference<double> y6;
    private readonly XAttributeTypedValueReference<double> y7;
    public YAxisTorqueCharLineElement() : this(AxisDataDocument.DefaultNamespace + "y-Axis") {
    }
    public YAxisTorqueCharLineElement(XName name) : this(new XElement(name)) {
    }
    /// <summary>
    /// As in the x-axis class, each reference works alone, so setting Y3 affects only the y3
    /// attribute.
    /// </summary>
    public YAxisTorqueCharLineElement(XElement element) : base(element) {
      y1 = new XAttributeTypedValueReference<double>(element, "y1");
      y2 = new XAttributeTypedValueReference<double>(element, "y2");
      y3 = new XAttributeTypedValueReference<double>(element, "y3");
      y4 = new XAttributeTypedValueReference<double>(element, "y4");
      y5 = new XAttributeTypedValueReference<double>(element, "y5");
      y6 = new XAttributeTypedValueReference<double>(element, "y6");
      y7 = new XAttributeTypedValueReference<double>(element, "y7");
    }
    public double? Y1 {
      get => y1.Value;
      set => y1.Value = value;
    }
    public double? Y2 {
      get => y2.Value;
      set => y2.Value = value;
    }
    public double? Y3 {
      get => y3.Value;
      set => y3.Value = value;
    }
    public double? Y4 {
      get => y4.Value;
      set => y4.Value = value;
    }
    public double? Y5 {
      get => y5.Value;
      set => y5.Value = value;
    }
    public double? Y6 {
      get => y6.Value;
      set => y6.Value = value;
    }
    public double? Y7 {
      get => y7.Value;
      set => y7.Value = value;
    }
  }
}
