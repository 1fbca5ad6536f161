/*
 * Keeps a named semaphore for a RoboTeam, storing its master and robot selection as component
 * names rather than references and resolving them against the team's current members on every
 * read. Each setter compares the new value with the stored one and calls RoboTeam.WriteSemaphores
 * only when something changed. TryParse rebuilds an instance from the XML that GetXmlString
 * produces, dropping names that no longer match a team member. A null robot list means every team
 * member, so the selection follows later changes to team membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LanviTix.ProgrammingCore.RoboTeam;
using TelveVo.Create3D;

namespace LanviTix.RoboTeam.Behaviors {
  internal class Semaphore : ISemaphore {
    private string name;
    private string masterIdentifier;
    /// <summary>
    /// Null selects all current team members; otherwise names are matched case-insensitively
    /// against member names.
    /// </summary>
    private List<string> robotIdentifiers;
    private int sequenceNumber;

    public Semaphore(string name, RoboTeam roboTeam) {
      RoboTeam = roboTeam;
      this.name = name;
      masterIdentifier = string.Empty;
      robotIdentifiers = null;
      sequenceNumber = 0;
    }

    private Semaphore(string name, string masterIdentifier, List<string> robotIdentifiers, int sequenceNumber,
      RoboTeam roboTeam) {
      RoboTeam = roboTeam;
      this.name = name;
      this.masterIdentifier = masterIdentifier;
      this.robotIdentifiers = robotIdentifiers;
      this.sequenceNumber = sequenceNumber;
    }
    LanviTix.ProgrammingCore.RoboTeam.IRoboTeam ISemaphore.RoboTeam => RoboTeam;

    #region Implementation of ISemaphore

    public string Name {
      get => name;
      set {
        if (name == value) {
          return;
        }

        name = value;
        RoboTeam.WriteSemaphores();
      }
    }

    public ISimComponent Master {
      // Falls back to the first selected robot when no name is stored or the stored name matches
      // no selected robot, and gives null only when no robots are selected.
      get {
        ISimComponent candidate = null;
        if (!string.IsNullOrWhiteSpace(masterIdentifier)) {
          candidate = Robots.FirstOrDefault(m =>
            masterIdentifier.Equals((m).Name, StringComparison.InvariantCultureIgnoreCase));
        }

        return candidate ?? Robots.FirstOrDefault();
      }
      set {
        // A null master is stored as an empty string, so the getter falls back to the first robot.
        string newMasterIdentifier = value == null ? string.Empty : value.Name;
        if (newMasterIdentifier == masterIdentifier) {
          return;
        }

        masterIdentifier = newMasterIdentifier;
        RoboTeam.WriteSemaphores();
      }
    }

    public IReadOnlyList<ISimComponent> Robots {
      get => GetRobotsFromIdentifiers(robotIdentifiers, RoboTeam.GetMembers());
      set {
        // A selection equal to the full member list, in the same order, is stored as null so it
        // keeps tracking membership.
        var newRobotIdentifiers = CreateRobotIdentifiers(value, RoboTeam.GetMembers().ToList());
        if (AreEqual(newRobotIdentifiers, robotIdentifiers)) {
          return;
        }

        robotIdentifiers = newRobotIdentifiers;
        RoboTeam.WriteSemaphores();
      }
    }

    public int SequenceNumber {
      get => sequenceNumber;
      set {
        if (sequenceNumber == value) {
          return;
        }

        sequenceNumber = value;
        RoboTeam.WriteSemaphores();
      }
    }

    public void Remove() {
      RoboTeam.RemoveSemaphore(this);
    }

    #endregion
    public RoboTeam RoboTeam { get; }

    /// <summary>
    /// On any failure, including malformed XML, a missing name or a non-numeric sequence number,
    /// this returns false with semaphore null instead of throwing.
    /// </summary>
    public static bool TryParse(string xml, RoboTeam roboTeam, out Semaphore semaphore) {
      try {
        semaphore = null;
        var element = XElement.Parse(xml);
        string name = element.Attribute("Name")?.Value;
        if (string.IsNullOrWhiteSpace(name)) {
          return false;
        }

        var members = roboTeam.GetMembers().ToList();
        var robotIdentifiers =
          CorrectRobotIdentifiers(element.Attribute("RobotIdentifiers")?.Value, members);
        var robots = GetRobotsFromIdentifiers(robotIdentifiers, members).ToList();
        // The master is checked against the selected robots, not all members, so a master outside
        // the selection is cleared.
        var masterIdentifier =
          CorrectMasterIdentifier(element.Attribute("MasterIdentifier")?.Value, robots);
        var sequenceValue = element.Attribute("SequenceNumber")?.Value;
        var sequenceNumber = string.IsNullOrWhiteSpace(sequenceValue) ? 0 : int.Parse(sequenceValue);
        semaphore = new Semaphore(name, masterIdentifier, robotIdentifiers, sequenceNumber, roboTeam);
        return true;
      } catch (Exception) {
        semaphore = null;
        return false;
      }
    }
    public override string ToString() {
      return $"Name: {Name}, Master: {Master?.Name}, SequenceNumber: {SequenceNumber}";
    }

    public string GetXmlString() {
      XElement element = new XElement("Semaphore");
      element.Add(new XAttribute("Name", name));
      element.Add(new XAttribute("MasterIdentifier", masterIdentifier));
      element.Add(new XAttribute("SequenceNumber", sequenceNumber));
      // A null list is left out, and a missing attribute parses back to null, meaning all members.
      if (robotIdentifiers != null) {
        element.Add(new XAttribute("RobotIdentifiers", string.Join("||", robotIdentifiers)));
      }

      return element.ToString(SaveOptions.DisableFormatting);
    }


    private static string CorrectMasterIdentifier(string xmlValue, List<ISimComponent> semaphoresMembers) {
      if (string.IsNullOrWhiteSpace(xmlValue)) {
        return string.Empty;
      }

      var master = semaphoresMembers.FirstOrDefault(m =>
        xmlValue.Equals(((INamed)m).Name, StringComparison.InvariantCultureIgnoreCase));
      if (master == null) {
        return string.Empty;
      }

      // Returns the member's own name, so the stored casing follows the component rather than the
      // XML.
      return master.Name;
    }

    private static List<string> CorrectRobotIdentifiers(string xmlValue, List<ISimComponent> teamMembers) {
      if (xmlValue == null) {
        return null;
      }

      string[] identifierStrings = xmlValue.Split(new[] {"||"}, StringSplitOptions.RemoveEmptyEntries);
      var robots = GetRobotsFromIdentifiers(identifierStrings, teamMembers);
      // Unknown names are dropped, and a result covering every member in team order collapses back
      // to null.
      return CreateRobotIdentifiers(robots, teamMembers);
    }

    private static IReadOnlyList<ISimComponent> GetRobotsFromIdentifiers(IList<string> identifiers,
      IEnumerable<ISimComponent> allComponents) {
      if (identifiers == null) {
        // A fresh copy of all components is returned, so callers can change it without touching
        // the team.
        return allComponents.ToList();
      }

      var selectedRobots = new List<ISimComponent>(6);
      // Results follow the order of allComponents, not of identifiers, and a name listed twice
      // still yields one component.
      foreach (var component in allComponents) {
        var c = component;
        if (identifiers.Any(i => i.Equals((c).Name, StringComparison.InvariantCultureIgnoreCase))) {
          selectedRobots.Add(component);
        }
      }

      return selectedRobots;
    }

    private static List<string> CreateRobotIdentifiers(IReadOnlyList<ISimComponent> newRobots,
      List<ISimComponent> members) {
      // Because GetRobotsFromIdentifiers keeps member order, a full selection matches here; a
      // reordered full list would not and would be stored as names.
      if (AreEqual(newRobots, members)) {
        return null;
      }

      return newRobots.Select(r => (r).Name).ToList();
    }

    /// <summary>
    /// Order-sensitive element comparison using object.Equals: ordinal, case-sensitive for strings,
    /// and by equality for components. Two nulls are equal, a single null is not.
    /// </summary>
    private static bool AreEqual<T>(IReadOnlyList<T> newIdentifiers, IReadOnlyList<T> currentIdentifiers) {
      if (newIdentifiers == null && currentIdentifiers == null) {
        return true;
      }

      if (newIdentifiers == null) {
        return false;
      }

      if (currentIdentifiers == null) {
        return false;
      }

      if (newIdentifiers.Count != currentIdentifiers.Count) {
        return false;
      }

      for (int i = 0; i < newIdentifiers.Count; i++) {
        if (!Equals(newIdentifiers[i], currentIdentifiers[i])) {
          return false;
        }
      }

      return true;
    }
  }
}
