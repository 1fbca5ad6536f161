/*
 * Presents a team's shared smart pad as a node with no domain object of its own, keyed from the
 * pad and placed in the team's subgraph. Its name comes from the team. Its position on the canvas
 * is kept as two metadata values on the team's properties root, read and written through
 * UserLocation.
 */
using System.Windows;
using System.Windows.Media;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;

namespace BelneVel.CellConfiguration.ViewModel
{
    public class SmartPadNodeViewModel : NodeViewModel
    {
        private readonly SharedSmartPad smartPad;

        public SmartPadNodeViewModel(CellConfigurationViewModel owner, SharedSmartPad smartPad)
            : base(owner, null)
        {
            this.smartPad = smartPad;

            // The base receives null as its domain object, so the node's identity is set here from
            // the pad.
            Id = GetKey(smartPad);
            Key = Id;

            SubGraphKey = GetKey(smartPad.Team);
        }

        public override string Name
        {
            get
            {
                return RoboTeam.Name;
            }
        }

        public override ImageSource ImageSource
        {
            get
            {
                return null;
            }
        }

        public IRoboTeam RoboTeam
        {
            get
            {
                return smartPad.Team;
            }
        }

        public override string TemplateKey
        {
            get { return "SmartPadTemplate"; }
        }

        /// <summary>
        /// A node shown as a subgraph has no stored location; otherwise a point is returned only
        /// when both coordinates exist in the team's metadata.
        /// </summary>
        public override Point? UserLocation
        {
            get
            {
                if (IsSubGraph)
                    return null;
  
                var team = smartPad.Team;

                if (team?.PropertiesRoot != null 
                    && team.PropertiesRoot.ContainsMetaData("CeSPX") 
                    && team.PropertiesRoot.ContainsMetaData("CeSPY"))
                 {
                    double x = team.PropertiesRoot.GetMetaDataValue<double>("CeSPX");
                    double y = team.PropertiesRoot.GetMetaDataValue<double>("CeSPY");
                    return new Point(x, y);
                 }

                return null;
            }
            set
            {
                // Skips writes that would leave the stored location unchanged.
                if (value == UserLocation)
                    return;
                IRoboTeam team = smartPad.Team;
                // Without a team or a properties root, the new location is ignored.
                if (team?.PropertiesRoot != null)
                {
                    using (OsTrans osTransaction = new OsTrans(team))
                    {
                        // Null removes both coordinates; any point overwrites them.
                        if (value == null)
                        {
                            // Remove the properties. Read of them will return null (no location).
                            if (team.PropertiesRoot.ContainsMetaData("CeSPX"))
                                team.PropertiesRoot.MetaData.Remove("CeSPX");
                            if (team.PropertiesRoot.ContainsMetaData("CeSPY"))
                                team.PropertiesRoot.MetaData.Remove("CeSPY");
                        }
                        else
                        {
                            team.PropertiesRoot.SetMetaDataValue("CeSPX", value.Value.X);
                            team.PropertiesRoot.SetMetaDataValue("CeSPY", value.Value.Y);
                        }
                        // EndUpdate is called inside the using block, before the OsTrans scope is
                        // disposed.
                        osTransaction.EndUpdate();
                    }
                }
            }
        }
    }
}
