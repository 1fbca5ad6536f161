/*
 * One cleaning rule: search pattern, subfolder flag and kind of entry to delete.
 */
namespace Landalia.Projector.Commands.CleanEnvironment
{
    internal class Rule
    {
        public string Filter { get; set; }

        public bool Recursive { get; set; }

        public RuleSetTypes Type { get; set; }
    }
}
