/*
 * Gives access to soft key bars by id and registers new bars, forwarding both to an
 * ISoftKeyBarProviderTechHandler2 instance. It also holds the shared "Default" bar id and the id
 * of the bar most recently shown.
 */
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Technology.TechHandler2.Commands;

namespace BelneVel.Common.Technology.TechHandler2
{
    public class SoftKeyBarProvider
    {
        private readonly ISoftKeyBarProviderTechHandler2 implementation;

        /// <summary>
        /// Leaves the implementation null, so the indexer and AddSoftKeyBar would dereference null
        /// unless overridden.
        /// </summary>
        public SoftKeyBarProvider()
        {
        }

        public SoftKeyBarProvider(ISoftKeyBarProviderTechHandler2 softKeyBarProvider)
        {
            this.implementation = softKeyBarProvider;
        }

        public virtual SoftKeyBar this[string id] => this.implementation[id];

        /// <summary>
        /// The manager reserves this id for its built-in bar and rejects it in AddSoftKeyBar.
        /// </summary>
        public const string DefaultSoftkeyBarId = "Default";

        public virtual void AddSoftKeyBar(
            string id, 
            string commandIdButton2, 
            string commandIdButton3, 
            string commandIdButton4,
            string commandIdButton5, 
            string commandIdButton6)
        {
            this.implementation.AddSoftKeyBar(id, commandIdButton2, commandIdButton3, commandIdButton4, commandIdButton5, commandIdButton6);
        }

        /// <summary>
        /// Bar with commands on soft keys 2 to 4 only; keys 5 and 6 stay without a command.
        /// </summary>
        public virtual void AddSoftKeyBar(string id, string commandIdButton2, string commandIdButton3, string commandIdButton4)
        {
            this.AddSoftKeyBar(id, commandIdButton2, commandIdButton3, commandIdButton4, null, null);
        }

        /// <summary>
        /// Written by SoftKeyBar.Show each time a bar is shown, and shared by all instances because
        /// it is static.
        /// </summary>
        public static string LastShownSoftKeyBarId { get; set; }
    }
}
