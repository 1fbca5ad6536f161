/*
 * Model for the page where the user picks how many robot teams to define, whether a page of
 * independent robots is wanted, and the controller type. The page is valid only when at least one
 * team or the independent robots page is chosen.
 */
using System;
using System.Linq;


namespace BelneVel.ImportExportWizard.RoboTeamWizard.Model
{
    public class RoboTeamSelectionPageModel : DefaultPageModel
    {
        private readonly int[] possibleRoboTeamsCount;
        private int roboTeamsCount;
        private bool independentRobotsPresent;
        private string controllerType = "KRC4";

        public RoboTeamSelectionPageModel()
        {
            Valid = false;
            MaximumRoboTeams = 12;
            MaximumIndependentRobots = 12;
            RoboTeamsCount = 0;

            // Filled once from MaximumRoboTeams at construction: with 12 it holds 0 through 12,
            // which is 13 entries. Changing the maximum later does not resize it.
            possibleRoboTeamsCount = new int[MaximumRoboTeams + 1];
            for (int i = 0; i < MaximumRoboTeams + 1; i++)
            {
                possibleRoboTeamsCount[i] = i;
            }
        }

        private bool Validate()
        {
            Valid = roboTeamsCount > 0 || independentRobotsPresent;
            return Valid;
        }

        public int MaximumRoboTeams { set; get; }

        public int MaximumIndependentRobots { set; get; }

        public string[] ControllerTypes
        {
            get
            {
                return Enum.GetNames(typeof(ControllerTypeEnum));
            }
        }

        public string ControllerType
        {
            get { return controllerType; }
            set
            {
                // A name not among the ControllerTypeEnum names is ignored. PropertyChanged still
                // fires, so a bound view rereads and shows the kept value.
                if (ControllerTypes.Contains(value))
                {
                    controllerType = value;
                }
                FirePropertyChanged("ControllerType");
            }
        }

        public int[] PossibleRoboTeamsCount
        {
            get
            {
                return possibleRoboTeamsCount;
            }
        }

        public int RoboTeamsCount
        {
            set
            {
                // Values outside 0..MaximumRoboTeams keep the old count; for example, 13 leaves it
                // unchanged. Validation and notification still run.
                if (value >= 0)
                {
                    if (value <= MaximumRoboTeams)
                    {
                        roboTeamsCount = value;
                    }
                }
                Validate();
                FirePropertyChanged("RoboTeamsCount");
            }
            get { return roboTeamsCount; }
        }

        public bool IndependentRobotsPresent
        {
            set
            {
                independentRobotsPresent = value;
                Validate();
                FirePropertyChanged("IndependentRobotsPresent");
            }
            get { return independentRobotsPresent; }
        }
    }
}
