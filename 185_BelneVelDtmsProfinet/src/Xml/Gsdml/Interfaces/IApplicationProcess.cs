/*
 * The application process part of a description: external texts, modules, submodules, values,
 * diagnosis items, access points, categories and graphics, held as arrays and read through
 * IXmlReadable.
 */
using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IApplicationProcess : IXmlReadable
    {
        IExternalTextList     ExternalTexts             { get; }
        IModuleItem[]         ModuleList                { get; }
        IAnySubmoduleItemBase[] SubmoduleList             { get; }
        /// <summary>
        /// ValueList alone has a setter, so it is the only list a caller can replace.
        /// </summary>
        IValueItem[]          ValueList                 { get; set; }
        IUnitDiagTypeItem[]   UnitDiagTypeItems         { get; }
        IXmlReadable[]         ChannelDiagsItemBase      { get; }
        IDeviceAccessPointItem[] DeviceAccessPointList    { get; }
        ICategory[]           Categories                { get; }
        IGraphic[]            Graphics                  { get; }
    }
}
