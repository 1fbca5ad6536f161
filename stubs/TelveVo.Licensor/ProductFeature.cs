// Stand-in for the 3D host licensing API (the host program and its licence server are not available here): only the members this code calls.
namespace TelveVo.Licensor
{
    public class ProductFeature
    {
        public ProductFeature(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }

        public string Version { get; }
    }
}
