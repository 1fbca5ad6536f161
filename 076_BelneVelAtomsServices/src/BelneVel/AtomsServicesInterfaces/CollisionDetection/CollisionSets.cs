namespace BelneVel.AtomsServicesInterfaces.CollisionDetection
{
    /// <summary>
    /// Enum for defining the two Query sets.
    /// </summary>
    public enum CollisionSets { SetA, SetB }
}
