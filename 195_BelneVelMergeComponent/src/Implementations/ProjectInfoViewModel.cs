using System;

using JetBrains.Annotations;

using BelneVel.Contracts;
using BelneVel.CoreUtil.Windows;
using BelneVel.MergeComponent.Properties;

namespace BelneVel.MergeComponent.Implementations
{
	/// <summary>
	/// Display wrapper for one project in the comparison list; every getter reads ProjectInfo, so
	/// it must not be null.
	/// </summary>
	internal class ProjectInfoViewModel : NotifyPropertyChanged
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="ProjectInfoViewModel" /> class.
		/// </summary>
		/// <param name="projectInfo"> Contains the information about a project. </param>
		public ProjectInfoViewModel ([NotNull] ProjectInfo projectInfo)
		{
			ProjectInfo = projectInfo;
		}

		/// <summary>
		///   Gets a string that describes the project's activation date.
		/// </summary>
		/// <value> The description of the activation date. </value>
		public string ActivationDateDescription
		{
			get
			{
				var activationDate = ProjectInfo.ActivationDate;
				// MinValue and MaxValue mean no date recorded, so neither is ever formatted.
				if (activationDate == DateTime.MinValue || activationDate == DateTime.MaxValue)
				{
					return Resources.UnknownActivationDate;
				}

				// "d" and "T" follow the current culture: short date, a space, then long time.
				return string.Format (Resources.ActivationDate, activationDate.ToString ("d") + " " + activationDate.ToString ("T"));
			}
		}

		/// <summary>
		///   Gets a string that describes the project's changed date.
		/// </summary>
		/// <value> The description of the changed date. </value>
		public string ChangedDateDescription
		{
			get
			{
				var changedDate = ProjectInfo.ChangedDate;
				// Same sentinel rule as the activation date.
				if (changedDate == DateTime.MinValue || changedDate == DateTime.MaxValue)
				{
					return Resources.UnknownChangedDate;
				}

				return string.Format (Resources.ChangedDate, changedDate.ToString ("d") + " " + changedDate.ToString ("T"));
			}
		}

		/// <summary>
		///   Gets the description of the project.
		/// </summary>
		/// <value> The description of the project. </value>
		public string Description
		{
			get
			{
				// The initial project always shows the fixed resource text, whatever description
				// it stores.
				if (ProjectInfo.ProjectType == ProjectType.InitialProject)
				{
					return Resources.InitialProjectDescription;
				}

				string description = ProjectInfo.Description;

				if (string.IsNullOrEmpty (description))
				{
					return Resources.NoDescription;
				}

				// The literal text InitialProjectDescription, in any case, is shown as no
				// description, like null or empty.
				if (description.Equals ("InitialProjectDescription", StringComparison.InvariantCultureIgnoreCase))
				{
					return Resources.NoDescription;
				}

				return description;
			}
		}

		/// <summary>
		///   Gets the group item in project comparison page.
		/// </summary>
		/// <value> The group in which the project is listed. </value>
		public string Group
		{
			get
			{
				switch (ProjectInfo.ProjectType)
				{
					case ProjectType.ActiveProject:
						return Resources.ActiveProject;
					case ProjectType.BaseProject:
						return Resources.BaseProject;
					case ProjectType.InitialProject:
						return Resources.InitialProject;
					// Any other project type, including values added later, lands in the
					// other-projects group.
					default:
						return Resources.OtherProjects;
				}
			}
		}

		/// <summary>
		///   Gets the name.
		/// </summary>
		/// <value> The name of the project. </value>
		public string Name
		{
			get
			{
				// Initial and base projects show their group label instead of the stored name;
				// ToString still uses the stored name.
				if (ProjectInfo.ProjectType == ProjectType.InitialProject)
				{
					return Resources.InitialProject;
				}
				if (ProjectInfo.ProjectType == ProjectType.BaseProject)
				{
					return Resources.BaseProject;
				}
				return ProjectInfo.Name;
			}
		}

		/// <summary>
		///   Gets the project information.
		/// </summary>
		/// <value> The project information. </value>
		public ProjectInfo ProjectInfo { get; }

		/// <summary>
		///   A string representation of the <see cref="ProjectInfoViewModel" />.
		/// </summary>
		/// <returns>
		///   A <see cref="string" /> that represents the
		///   <see cref="ProjectInfoViewModel" />.
		/// </returns>
		public override string ToString () => $"{ProjectInfo.Name} ({ProjectInfo.ProjectType})";
	}
}
