namespace LanviTix.Programming
{
  using LanviTix.ProgrammingCore;
  using LanviTix.ProgrammingCore.Statements.Grouping;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;

  /// <summary>Manages statement command providers in the process visualization.</summary>
  [Export(typeof(IStatementCommandManager))]
  public class StatementCommandManager : IStatementCommandManager
  {
    /// <summary>The command providers.</summary>
    private readonly IStatementCommandProvider[] commandProviders;

    /// <summary>The group providers.</summary>
    private readonly IStatementGroupProvider[] groupProviders;

    /// <summary>All registered statement commands.</summary>
    private IStatementCommand[] statementCommands;

    /// <summary>All registered statement groups.</summary>
    private IStatementGroup[] statementGroups;

    /// <summary>
    ///   Initializes a new instance of the <see cref="StatementCommandManager" /> class.
    /// </summary>
    /// <param name="commandProviders">The command providers.</param>
    /// <param name="groupProviders">The group providers.</param>
    [ImportingConstructor]
    public StatementCommandManager(
        [ImportMany] IEnumerable<IStatementCommandProvider> commandProviders,
        [ImportMany] IEnumerable<IStatementGroupProvider> groupProviders)
    {
      // Provider sequences are copied once at construction, so later changes to them are never
      // seen. A null argument throws, and an empty one gives an empty array.
      this.commandProviders = commandProviders?.ToArray() ?? throw new ArgumentNullException(nameof(commandProviders));
      this.groupProviders = groupProviders?.ToArray() ?? throw new ArgumentNullException(nameof(groupProviders));
    }

    /// <summary>
    ///   Returns all registered statement command providers .
    /// </summary>
    /// <returns>The <see cref="IEnumerable{T}" />.</returns>
    public ICollection<IStatementCommandProvider> GetStatementCommandProviders()
    {
      // The backing array is returned directly, so Add or Remove on the result throws
      // NotSupportedException.
      return this.commandProviders;
    }

    /// <summary>
    ///   Returns all registered statement group providers.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{T}" />.</returns>
    public ICollection<IStatementGroupProvider> GetStatementGroupProviders()
    {
      return this.groupProviders;
    }

    /// <summary>
    ///   Returns all supported statement commands.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{T}" />.</returns>
    public ICollection<IStatementCommand> GetStatementCommands()
    {
      // Built on the first call and cached, so each provider is asked for its commands only once.
      return this.statementCommands ?? (this.statementCommands = this.GetStatementCommandProviders().SelectMany(provider => provider.GetCommands()).ToArray());
    }

    public IStatementCommand GetCommand(string commandId)
    {
      if (commandId == null)
      {
        throw new ArgumentNullException(nameof(commandId));
      }

      // Matching ignores case with invariant culture. With duplicate identifiers the first one in
      // provider order wins. Returns null when nothing matches.
      return GetStatementCommands().FirstOrDefault(g => commandId.Equals(g.Identifier, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    ///   Returns all supported statement groups.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{T}" />.</returns>
    public ICollection<IStatementGroup> GetStatementGroups()
    {
      return this.statementGroups ?? (this.statementGroups = this.GetStatementGroupProviders().SelectMany(provider => provider.GetGroups()).ToArray());
    }

    public IStatementGroup GetGroup(string groupId)
    {
      if (groupId == null)
      {
        throw new ArgumentNullException(nameof(groupId));
      }

      return GetStatementGroups().FirstOrDefault(g => groupId.Equals(g.Identifier, StringComparison.InvariantCultureIgnoreCase));
    }

    public bool IsRootGroup(string groupId)
    {
      // Null or empty ids are never roots, and no lookup is done for them.
      if (string.IsNullOrEmpty(groupId))
      {
        return false;
      }

      var group = GetGroup(groupId);
      // Unknown groups and Branch groups are never roots.
      if (group == null || group.GroupType == StatementGroupType.Branch)
      {
        return false;
      }

      if (group.GroupDescriptions != null)
      {
        // A described group counts as root only if one of its descriptions names a group whose
        // identifier equals "Root" exactly, with case.
        var groupClasses = group.GroupDescriptions.Select(x => GetGroup(x.GroupIdentifier));
        return groupClasses.Any(g => g != null && g.Identifier == "Root");
      }

      // A group with no descriptions counts as a root.
      return true;
    }
  }
}
