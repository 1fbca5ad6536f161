namespace LanviTix.Programming.Ui.Input
{
  using System.Windows.Input;
  using LanviTix.ProgrammingCore;
  using System.Globalization;
  using System.ComponentModel;

  /// <summary>
  /// Contains extensions methods to convert between different input gestures.
  /// </summary>
  internal static class InputExtensions
  {
    /// <summary>
    /// Converts the shortcut to an input gesture.
    /// </summary>
    /// <param name="shortcut">The shortcut.</param>
    /// <returns>The input gesture representing the shortcut.</returns>
    public static InputGesture ConvertToInputGesture(this IShortcut shortcut)
    {
      // shortcut must not be null, because it is dereferenced here.
      return ConvertToInputGesture(shortcut.Shortcut);
    }

    /// <summary>
    /// Converts the shortcut to an input gesture.
    /// </summary>
    /// <param name="shortcut">The shortcut.</param>
    /// <returns>The input gesture representing the shortcut.</returns>
    public static InputGesture ConvertToInputGesture(string shortcut)
    {
      // Blank or whitespace strings mean no shortcut, not an error.
      if (string.IsNullOrWhiteSpace(shortcut))
      {
        return null;
      }

      // Parses with the invariant culture, so stored shortcuts don't depend on the UI language.
      MultiKeyGesture multiKeyGesture = (MultiKeyGesture)MultiKeyGestureConverter.DefaultConverter.ConvertFromInvariantString(shortcut);

      // One sequence of exactly one key becomes a plain KeyGesture. Longer gestures stay
      // multi-key.
      if (multiKeyGesture.CanConvertToKeyGesture())
      {
        return multiKeyGesture.ConvertToKeyGesture();
      }

      return multiKeyGesture;
    }

    /// <summary>
    /// Determines whether this instance of <see cref="MultiKeyGesture"/> can convert to an <see cref="KeyGesture"/> or not.
    /// </summary>
    /// <param name="multiKeyGesture">The multi key gesture.</param>
    /// <returns>True if it can be converted, false otherwise.</returns>
    public static bool CanConvertToKeyGesture(this MultiKeyGesture multiKeyGesture)
    {
      // True only for exactly one sequence that itself holds exactly one key.
      return multiKeyGesture != null &&
             multiKeyGesture.KeySequences.Length == 1 &&
             multiKeyGesture.KeySequences[0].CanConvertToKeyGesture();
    }

    /// <summary>
    /// Determines whether this instance of <see cref="KeySequence"/> can convert to an <see cref="KeyGesture"/> or not.
    /// </summary>
    /// <param name="keySequence">The multi key gesture.</param>
    /// <returns>True if it can be converted, false otherwise.</returns>
    public static bool CanConvertToKeyGesture(this KeySequence keySequence)
    {
      if (keySequence == null)
      {
        return false;
      }

      return keySequence.Keys.Length == 1;
    }

    /// <summary>
    /// Converts the specified multi key gesture to a key gesture.
    /// </summary>
    /// <param name="multiKeyGesture">The multi key gesture.</param>
    /// <returns>The single key gesture.</returns>
    public static KeyGesture ConvertToKeyGesture(this MultiKeyGesture multiKeyGesture)
    {
      if (multiKeyGesture == null)
      {
        return null;
      }

      // Multi-sequence gestures cannot be expressed as a single KeyGesture.
      if (multiKeyGesture.KeySequences.Length != 1)
      {
        return null;
      }

      return multiKeyGesture.KeySequences[0].ConvertToKeyGesture();
    }

    /// <summary>
    /// Converts the specified key sequence to a key gesture.
    /// </summary>
    /// <param name="keySequence">The key sequence.</param>
    /// <returns>The single key gesture.</returns>
    public static KeyGesture ConvertToKeyGesture(this KeySequence keySequence)
    {
      if (keySequence == null)
      {
        return null;
      }

      if (keySequence.Keys.Length != 1)
      {
        return null;
      }

      // KeyGesture's constructor throws NotSupportedException for key and modifier combinations it
      // cannot represent.
      return new KeyGesture(keySequence.Keys[0], keySequence.Modifiers);
    }

    /// <summary>
    /// Gets a display string for the input gesture.
    /// </summary>
    /// <param name="inputGesture">The input gesture.</param>
    /// <returns>The display string.</returns>
    public static string GetDisplayString(this InputGesture inputGesture)
    {
      // Checked first, so a multi-key gesture always uses its own display text.
      MultiKeyGesture multiKeyGesture = inputGesture as MultiKeyGesture;
      if (multiKeyGesture != null)
      {
        return multiKeyGesture.GetDisplayString();
      }

      KeyGesture inputKeyGesture = inputGesture as KeyGesture;
      if (inputKeyGesture != null)
      {
        // Display text follows the current UI culture. Identifiers below use the invariant
        // culture.
        return inputKeyGesture.GetDisplayStringForCulture(CultureInfo.CurrentCulture);
      }

      // Null or other gesture types yield an empty string rather than null.
      return string.Empty;
    }

    /// <summary>
    /// Gets an invariant identifier string for the input gesture.
    /// </summary>
    /// <param name="inputGesture">The input gesture.</param>
    /// <returns>The identifier string.</returns>
    public static string GetIdentifierString(this InputGesture inputGesture)
    {
      // The invariant form is meant for storage or comparison, not display. A null gesture makes
      // GetConverter throw.
      return TypeDescriptor.GetConverter(inputGesture).ConvertToInvariantString(inputGesture);
    }
  }
}
