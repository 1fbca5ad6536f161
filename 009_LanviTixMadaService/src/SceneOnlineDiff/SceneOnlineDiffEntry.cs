namespace LanviTix.MadaService.SceneOnlineDiff
{
    /// <summary>
    /// One difference between the scene (model) and the online controller.
    /// </summary>
    public sealed class SceneOnlineDiffEntry
    {
        public SceneOnlineDiffEntry(SceneOnlineDiffType diffType, string description, string sceneValue, string onlineValue)
        {
            this.DiffType = diffType;
            this.Description = description;
            this.SceneValue = sceneValue;
            this.OnlineValue = onlineValue;
        }

        /// <summary>
        /// How severe the difference is.
        /// </summary>
        public SceneOnlineDiffType DiffType { get; }

        /// <summary>
        /// What differs.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// The value in the scene.
        /// </summary>
        public string SceneValue { get; }

        /// <summary>
        /// The value read from the online controller.
        /// </summary>
        public string OnlineValue { get; }

        public override string ToString()
        {
            return $"{this.DiffType}: {this.Description} ({this.SceneValue} / {this.OnlineValue})";
        }
    }
}
