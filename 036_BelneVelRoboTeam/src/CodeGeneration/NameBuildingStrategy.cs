using System;
using System.Text.RegularExpressions;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// A naming rule for linked frames read from the configuration ("BelneVel.Roboteam.Namebuilding"):
    /// <see cref="Pattern"/> is the name to build, with {0} the frame name, {1} the master machine's name and
    /// {2} the frame type ("Base" or "Tool"); the rule matches when the built name is a valid KRL name of at
    /// most 24 characters.
    /// </summary>
    [Serializable]
    public class NameBuildingStrategy
    {
        private string builtName;

        public string Pattern { get; set; }

        public void BuildUp(string frameName, IKinematicMachine master, string frameType)
        {
            builtName = string.Format(Pattern ?? "{0}", frameName, master != null ? master.DisplayName : string.Empty, frameType);
        }

        public bool Matches(out string result)
        {
            result = builtName;
            return !string.IsNullOrEmpty(builtName) && builtName.Length <= 24 && Regex.IsMatch(builtName, "^[a-zA-Z_$][a-zA-Z0-9_$]*$");
        }
    }
}
