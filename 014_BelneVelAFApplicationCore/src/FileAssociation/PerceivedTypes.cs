namespace BelneVel.AFApplicationCore.FileAssociation
{
/// <summary>
/// Values of the shell perceived type, which tell Windows how to treat files of this type.
/// </summary>
public enum PerceivedTypes
{
    None        = 0,    // No value has been set
    Image       = 1,    // Representation primarily through an image
    Text        = 2,    // Text-only representation of data
    Audio       = 3,    // Representation through a sound
    Video       = 4,    // Representation through a visual motion picture
    Compressed  = 5,    // Denotes the data is comprised of embedded files
    System      = 6,    // The type of the file is a known core system type and thus treated as one
}
}
