using System.Runtime.Serialization;

namespace BelneVel.Contracts.FileHandling
{
    /// <summary>
    /// KRL module information.
    /// </summary>
	[DataContract(Namespace = "BelneVel.Contracts")]
    public class ModuleInfo
	{
        /// <summary>
        /// Current KRL submit interpreter state.
        /// </summary>
		[DataMember(Order = 1, IsRequired = true)]
		public InterpreterState SubmitInterpreter { get; set; }

        /// <summary>
        /// current KRL robot interpreter state.
        /// </summary>
		[DataMember(Order = 2, IsRequired = true)]
		public InterpreterState RobotInterpreter { get; set; }

        /// <summary>
        /// Flag, if module contains errors.
        /// </summary>
		[DataMember(Order = 3, IsRequired = true)]
		public bool Errors { get; set; }

        /// <summary>
        /// Comment to module.
        /// </summary>
		[DataMember(Order = 4)]
		public string Comment { get; set; }

        /// <summary>
        /// Returns true, if module has data.
        /// </summary>
		[DataMember(Order = 5, IsRequired = true)]
		public bool HasData { get; set; }

        /// <summary>
        /// Flag, if module is a parent module.
        /// </summary>
		[DataMember(Order = 6)]
		public bool Parent { get; set; }

        /// <summary>
        /// Flag, if module is a old parent module.
        /// </summary>
		[DataMember(Order = 7)]
		public bool OldParent { get; set; }

        /// <summary>
        /// Flag, if module is readable.
        /// </summary>
		[DataMember(Order = 8)]
		public bool Readable { get; set; }

        /// <summary>
        /// Release number of submodules.
        /// </summary>
		[DataMember(Order = 9)]
		public int Release { get; set; }

        /// <summary>
        /// Name of user owning module.
        /// </summary>
		[DataMember(Order = 10)]
		public string User { get; set; }

        /// <summary>
        /// Flag, if module is visible.
        /// </summary>
		[DataMember(Order = 11)]
		public bool Visible { get; set; }

        /// <summary>
        /// Flag, is module has been changed.
        /// </summary>
		[DataMember(Order = 12)]
		public bool Changed { get; set; }
	}
}
