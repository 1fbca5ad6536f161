/*
 * Exposes seven sensor settings as typed properties, each built by an inherited NodeParameters
 * lookup. All seven lookups use one shared root path and differ only by the property name. The
 * sensor Type uses a separate lookup method, GetStrucPropertyDescription, while the others use
 * GetPropertyDescription.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
  public class SensorParameters : NodeParameters, ISensorParameters
  {
    /// <summary>
    /// Forward-slash prefix handed unchanged to every lookup below, so the name alone distinguishes
    /// each setting.
    /// </summary>
    private const string rootPath = @"Mada/Krc";

    private IProperty<double> encoderOffset;
    /// <summary>
    /// The lookup runs only on the first read while the field is still null; later reads return the
    /// stored object.
    /// </summary>
    public IProperty<double> EncoderOffset => this.encoderOffset ?? (this.encoderOffset = GetPropertyDescription<double>(rootPath, "EncoderOffset"));

    private IProperty<string> gearRatio;
    public IProperty<string> GearRatio => this.gearRatio ?? (this.gearRatio = GetPropertyDescription<string>(rootPath, "GearRatio"));

    private IProperty<double> maxSpeedLag;
    public IProperty<double> MaxSpeedLag => this.maxSpeedLag ?? (this.maxSpeedLag = GetPropertyDescription<double>(rootPath, "MaxSpeedLag"));

    private IProperty<string> ratioMotorEncoder;
    public IProperty<string> RatioMotorEncoder => this.ratioMotorEncoder ?? (this.ratioMotorEncoder = GetPropertyDescription<string>(rootPath, "RatioMotorEncoder"));

    private IProperty<bool> simulation;
    public IProperty<bool> Simulation => this.simulation ?? (this.simulation = GetPropertyDescription<bool>(rootPath, "Simulation"));

    private IProperty<SensorType> type;
    /// <summary>
    /// Same caching pattern as the others, but built with GetStrucPropertyDescription for the
    /// SensorType value.
    /// </summary>
    public IProperty<SensorType> Type => this.type ?? (this.type = GetStrucPropertyDescription<SensorType>(rootPath, "Type"));

    private IProperty<int> posEncPolePairNumber;
    public IProperty<int> PosEncPolePairNumber => this.posEncPolePairNumber ?? (this.posEncPolePairNumber = GetPropertyDescription<int>(rootPath, "PosEncPolePairNumber"));

    public SensorParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
      : base(propertiesAccessor, accessRightsManager, context)
    {

    }
  }
}
