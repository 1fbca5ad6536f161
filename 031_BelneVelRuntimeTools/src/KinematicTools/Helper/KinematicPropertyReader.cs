/*
 * Reads machine data as strings from four "Mada" property nodes: the machine's own, its first
 * kinematic node's (axis), that node's master drive's and the drive motor's. The constructor
 * resolves them along that chain and stops at the first missing link, leaving the later nodes
 * null. Each public read, with or without a sub-path, returns "- MISSING -" for a null node or a
 * null property, and otherwise the value's ToString.
 */
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.RuntimeTools.KinematicTools.Helper
{
    public class KinematicPropertyReader
    {
        private readonly IPropertiesNode defaultAxisNode;
        private readonly IPropertiesNode driveNode;
        private readonly IPropertiesNode kinematicNode;
        private readonly IPropertiesNode motorNode;

        public KinematicPropertyReader(IKinematicMachine kinematicMachine)
        {
            // With no machine, every node stays null, so every read returns the placeholder.
            if (kinematicMachine == null)
                return;

            // This node is resolved before the chain checks, so kinematic reads work even when the
            // machine has no kinematic nodes.
            kinematicNode = kinematicMachine.PropertiesRoot.GetNode("Mada");
            var kinematicNodes = kinematicMachine.KinematicNodes;
            if (kinematicNodes == null || !kinematicNodes.Any())
                return;

            var kinematicnodeFirst = kinematicNodes.First();
            if (kinematicnodeFirst == null)
                return;
            defaultAxisNode = kinematicnodeFirst.PropertiesRoot.GetNode("Mada");
            var driveMaster = kinematicnodeFirst.MasterDrive;

            // Example: a drive with no motor leaves only motorNode null, while axis, drive and
            // kinematic reads still work.
            if (driveMaster == null)
                return;
            driveNode = driveMaster.PropertiesRoot.GetNode("Mada");

            var driveMotor = driveMaster.Motor;
            if (driveMotor == null)
                return;
            motorNode = driveMotor.PropertiesRoot.GetNode("Mada");
        }

        public string ReadAxisProperty(string property)
        {
            return ReadStringProperty(defaultAxisNode, property);
        }

        public string ReadAxisProperty(string path, string property)
        {
            return ReadStringProperty(defaultAxisNode, path, property);
        }

        public string ReadDriveProperty(string property)
        {
            return ReadStringProperty(driveNode, property);
        }

        public string ReadDriveProperty(string path, string property)
        {
            return ReadStringProperty(driveNode, path, property);
        }

        public string ReadKinematicProperty(string property)
        {
            return ReadStringProperty(kinematicNode, property);
        }

        public string ReadKinematicProperty(string path, string property)
        {
            return ReadStringProperty(kinematicNode, path, property);
        }

        public string ReadMotorProperty(string property)
        {
            return ReadStringProperty(motorNode, property);
        }

        public string ReadMotorProperty(string path, string property)
        {
            return ReadStringProperty(motorNode, path, property);
        }

        private string ReadStringProperty(IPropertiesNode node, string path, string property)
        {
            if (node == null)
                return "- MISSING -";

            // If GetNode returns null for the path, the next overload returns the placeholder.
            var childNode = node.GetNode(path);
            return ReadStringProperty(childNode, property);
        }

        private string ReadStringProperty(IPropertiesNode node, string property)
        {
            if (node == null)
                return "- MISSING -";
            return ReadStringProperty(node.Properties[property]);
        }

        private string ReadStringProperty(IPropertyDescription property)
        {
            if (property == null)
                return "- MISSING -";
            // A property whose Value is null throws NullReferenceException here;
            // KinematicValidator catches it, but the quick properties view does not.
            return property.Value.ToString();
        }
    }
}
