namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    public enum SpaceReferenceSystem
    {
        World = 0, // 0000 0000
        /// <summary>
        /// Implicitly 1, matching its comment; inserting a member before it would shift that value.
        /// </summary>
        RobRoot, // 0000 0001
        Robot = RobRoot // the name the 3D add-on (162) reads: the space moves with the robot
    }
}
