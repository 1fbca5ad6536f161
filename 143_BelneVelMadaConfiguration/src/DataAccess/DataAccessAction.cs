using System;

namespace BelneVel.MadaConfiguration.DataAccess
{
  /// <summary>
  ///   A data access action defines actions to carry out during the data access process.
  /// </summary>
  public abstract class DataAccessAction
  {
    /// <summary>
    ///   Initializes a new instance of the <see cref="DataAccessAction"/> class.
    /// </summary>
    /// <param name="targetVariable">
    ///   A variable representing the desired path in the target system, to which model data is written.
    /// </param>
    /// <param name="value">
    ///   The value used for this action.
    /// </param>
    protected DataAccessAction(Uri targetVariable, object value)
      : this(targetVariable, value, DataAccessActionType.Data, 100)
    {}

    /// <summary>
    ///   Initializes a new instance of the <see cref="DataAccessAction"/> class.
    /// </summary>
    /// <param name="actionType">
    ///   Defines the type of this data access action.
    /// </param>
    /// <param name="priority">
    ///   The priority of the action. The lower, the more important.
    /// </param>
    protected DataAccessAction(DataAccessActionType actionType, int priority)
      : this(null, null, actionType, priority)
    {
      // Target and Value stay null for actions built with this constructor.
      this.ActionType = actionType;
      this.Priority = priority;
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DataAccessAction" /> class.
    /// </summary>
    /// <param name="target">
    ///   The target.
    /// </param>
    /// <param name="value">
    ///   The value.
    /// </param>
    /// <param name="actionType">
    ///   Defines the type of this data access action.
    /// </param>
    protected DataAccessAction(Uri target, object value, DataAccessActionType actionType, int priority)
    {
      // Every constructor ends here. The two-argument constructor passes type Data and priority
      // 100, and a lower priority means more important. Target can only be set here because its
      // setter is private, while subclasses may replace Value.
      this.ActionType = actionType;
      this.Priority = priority;
      this.Target = target;
      this.Value = value;
    }

    /// <summary>
    ///   Gets the type of the action. <see cref="DataAccessActionType" />
    /// </summary>
    public DataAccessActionType ActionType { get; protected set; }

    /// <summary>
    ///   Gets the priority of this action. <see cref="Int32" />
    /// </summary>
    public int Priority { get; protected set; }

    /// <summary>
    ///   Gets the target of this action. <see cref="Uri"/>
    /// </summary>
    public Uri Target { get; private set; }

    /// <summary>
    /// Gets the value of this action which is used in the <see cref="Execute"/> method.
    /// </summary>
    public object Value { get; protected set; }

    /// <summary>
    ///   Executes this data access action.
    /// </summary>
    public abstract void Execute();

    /// <summary>
    /// Returns a string that represents the <see cref="DataAccessAction"/>.
    /// </summary>
    /// <returns>
    /// A string that represents the <see cref="DataAccessAction"/>.
    /// </returns>
    public override string ToString()
    {
      // GetType().Name gives the concrete subclass name. A null Target or Value formats as empty
      // text, for example "Priority: 100, Target: , Value: ".
      return string.Format("{0}, ActionType: {1}, Priority: {2}, Target: {3}, Value: {4}",
                           GetType().Name, this.ActionType, this.Priority, this.Target, this.Value);
    }
  }
}
