using System.Globalization;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.ProjectManager
{
    /// <summary>
    /// One choice of the automatic project update setting; shown by its resource text (the member name as key).
    /// </summary>
    public class AutoProjectUpdateTypeViewModel
    {
        public AutoProjectUpdateTypeViewModel(AutoProjectUpdateType type)
        {
            this.Type = type;
        }

        public AutoProjectUpdateType Type { get; }

        public override string ToString()
        {
            return Resources.ResourceManager.GetString(this.Type.ToString(), CultureInfo.CurrentUICulture) ?? this.Type.ToString();
        }
    }
}
