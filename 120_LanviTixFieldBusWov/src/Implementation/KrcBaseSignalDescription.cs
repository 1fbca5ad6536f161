using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <inheritdoc cref="IKrcBaseSignalDescription" />
  internal readonly struct KrcBaseSignalDescription : IKrcBaseSignalDescription
  {
    /// <summary>
    ///   Creates a new base signal description, which contains the index of the base signal and if it is an input.
    /// </summary>
    /// <param name="input">if set to <c>true</c> [input].</param>
    /// <param name="index">The index.</param>
    public KrcBaseSignalDescription(bool input, int index)
    {
      // Plain value pair; Input tells the direction and Index the position of the base signal.
      Input = input;
      Index = index;
    }

    /// <inheritdoc cref="IKrcBaseSignalDescription.Input" />
    public bool Input { get; }

    /// <inheritdoc cref="IKrcBaseSignalDescription.Index" />
    public int Index { get; }
  }
}
