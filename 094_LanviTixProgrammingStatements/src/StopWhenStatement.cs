/*
 * Models a KRL STOP WHEN PATH statement as a path element whose offset, start flag and condition
 * are stored as named statement properties. OnCreated sets the defaults, so a new statement reads
 * "STOP WHEN PATH=0 ONSTART IF TRUE". OnLoaded resets the display name to the current resource
 * text.
 */
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PathElement("STOPWHEN")]
    [PythonIdentifier("StopWhen")]
    public class StopWhenStatement : LanviTixStatement, ICustomIcon, ILanviTixPathElement
    {
        #region Public Properties

        public string IconName => IconNames.StopWhenStatementIcon;

        /// <summary>
        /// Null when the statement doesn't sit under a path statement.
        /// </summary>
        public ILanviTixPathStatement ParentPath => this.GetParent<ILanviTixPathStatement>();

        public PathElementType ElementType => new PathElementType("STOPWHEN");

        #endregion

        #region Pathparameters

        public string Condition
        {
            // Offset and Condition are kept as raw expression text and are not parsed here.
            get { return this.GetPropertyValue("Condition", string.Empty); }
            set { this.SetPropertyValue("Condition", value); }
        }

        public string Offset
        {
            get { return this.GetPropertyValue("Offset", string.Empty); }
            set { this.SetPropertyValue("Offset", value); }
        }

        public bool OnStart
        {
            // The fallback of false applies only when the property is missing. OnCreated stores
            // true for new statements.
            get { return this.GetPropertyValue("OnStart", false); }
            set { this.SetPropertyValue("OnStart", value); }
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            // Example: Offset "50", OnStart false, Condition "$IN[3]" gives "STOP WHEN PATH=50 IF
            // $IN[3]". ONSTART appears only when the flag is set.
            var text = $"STOP WHEN PATH={Offset}{(OnStart ? " ONSTART" : string.Empty)} IF {Condition}";
            return text;
        }

        protected override void OnCreated()
        {
            this.CreateProperty("Offset", "0");
            this.CreateProperty("OnStart", true);
            this.CreateProperty("Condition", "TRUE");
            this.CreateComment();

            // Name comes from the localized resources, so it follows the resource text rather than
            // a fixed string.
            Name = Resources.StopWhen;
        }

        protected override void OnLoaded()
        {
            // Loaded statements may carry a name saved under another resource text, so it is
            // replaced with the current one.
            if (Name != Resources.StopWhen)
            {
                Name = Resources.StopWhen;
            }
        }
        #endregion
    }
}
