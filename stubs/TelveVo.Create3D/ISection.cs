// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Configuration;

namespace TelveVo.Create3D
{
    public interface ISection
    {
        string SectionName { get; }

        Type SectionType { get; }

        ISection GetSection(Configuration userSettingConfiguration);

        void CheckVersion();
    }
}
