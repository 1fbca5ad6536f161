/*
 * Models parameter definitions for user macros. A MainGroup is a list of SubGroups, and each
 * SubGroup owns ten Parameters keyed P1 to P10. A Parameter keeps one rule table per operand
 * shortcut. SetParameterRule routes a shortcut such as "E", "!A" or "num" to its table and also
 * records the entry in a ListView unless it is a general rule. GetParameterRule looks the rule up
 * again and formats the text shown for the parameter. Marking a Parameter for dry run registers it
 * with its parent SubGroup under its Key.
 */
namespace BelneVel.VWUser
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Xml.Serialization;
    using System.Diagnostics;

    using VWCodeGenerator.Vv_user;

    /// <summary>
    /// Negated shortcuts get their own table instances of the same types, so rules for "E" and "!E"
    /// are stored separately.
    /// </summary>
    public class Parameter
    {
        private Number number;
        private Counter counter;
        private BinOutput binOutput;
        private BinInput binInput;
        private Timer timer;
        private AnaOutput anaOutput;
        private AnaInput anaInput;
        private IntParameter intParameter;
        private BooleanLiteral booleanLiteral;
        private Input input;
        private Input negInput;
        private Output output;
        private Output negOutput;
        private Merker merker;
        private Merker negMerker;
        private Flag flag;
        private Flag negFlag;
        private TimerFlag timerFlag;
        private TimerFlag negTimerFlag;
        private SensorFlag sensorFlag;
        private SensorFlag negSensorFlag;
        private ListView listView;

        private bool visible;
        private bool isList;
        private bool listError;
        private string paramName;
        private string paramUnit;

        /// <summary>
        /// When true, GetParameterRule shows ParamName, even if it is empty, in place of the
        /// caller's name and adds no equals sign.
        /// </summary>
        private bool isEmptyName;

        private bool haveGeneralRule;

        private DryRunParameter dryRunPar;
        private bool hasDryRun = false;

        public Parameter(SubGroup subGroup, string key)
        {
            ParentGroup = subGroup;
            Key = key;

            number = new Number();
            counter = new Counter();
            binOutput = new BinOutput();
            binInput = new BinInput();
            timer = new Timer();
            anaOutput = new AnaOutput();
            anaInput = new AnaInput();
            intParameter = new IntParameter();
            booleanLiteral = new BooleanLiteral();
            input = new Input();
            negInput = new Input();
            output = new Output();
            negOutput = new Output();
            merker = new Merker();
            negMerker = new Merker();
            flag = new Flag();
            negFlag = new Flag();
            timerFlag = new TimerFlag();
            negTimerFlag = new TimerFlag();
            sensorFlag = new SensorFlag();
            negSensorFlag = new SensorFlag();
            listView = new ListView();
            
            visible = false;
            paramName = string.Empty;
            paramUnit = string.Empty;
            isList = false;
            haveGeneralRule = false;

            listError = false;

            // The dry-run helper receives a reference back to this parameter.
            dryRunPar = new DryRunParameter(this);
        }

        /// <summary>
        /// Parameters built this way have no parent group and an empty Key, so SetDryRun only sets
        /// their local flag.
        /// </summary>
        public Parameter()
            : this(null, string.Empty)
        {}

        /// <summary>
        /// Key is the name the parent group stores this parameter under, such as "P3". SetDryRun
        /// also registers the parameter with the group under this Key.
        /// </summary>
        public SubGroup ParentGroup { get; private set;}

        public string Key { get; private set;}

        public DryRunParameter DryRunParameter
        {
            get{ return dryRunPar; }
        }

        /// <summary>
        /// Returns whatever the target table's SetRule reports; an unknown shortcut returns false
        /// and stores nothing. After each store, the table's HaveGeneralRule is read and the entry
        /// is either marked as a general rule or added to the list view.
        /// </summary>
        public bool SetParameterRule(string paraShortCut, string index, string rule)
        {
            switch (paraShortCut)
            {
                // These eight cases cover every casing of "num". Only this branch lowercases the
                // shortcut for the list view key, so all casings share one key.
                case "num":
                case "Num":
                case "nUm":
                case "nuM":
                case "NUm":
                case "nUM":
                case "NuM":
                case "NUM":
                    bool searchResultNUM = number.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(number.HaveGeneralRule, paraShortCut.ToLower(), index, rule);
                    return searchResultNUM;
                case "i":
                    bool searchResultI = counter.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(counter.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultI;
                case "bin":
                    bool searchResultBIN = binOutput.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(binOutput.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultBIN;
                case "binin":
                    bool searchResultBININ = binInput.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(binInput.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultBININ;
                case "t":
                    bool searchResultT = timer.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(timer.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultT;
                case "ana":
                    bool searchResultANA = anaOutput.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(anaOutput.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultANA;
                case "anain":
                    bool searchResultANAIN = anaInput.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(anaInput.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultANAIN;
                case "p":
                    bool searchResultP = intParameter.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(intParameter.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultP;
                // EIN and AUS share one table keyed by the shortcut itself. The index is ignored,
                // and the list view key is just the shortcut.
                case "EIN":
                case "AUS":
                    bool searchResultEinAus = booleanLiteral.SetRule(paraShortCut, rule);
                    this.CheckGeneralRuleAndListView(booleanLiteral.HaveGeneralRule, paraShortCut, string.Empty, rule);
                    return searchResultEinAus;
                case "E":
                    bool searchResultE = input.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(input.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultE;
                case "!E":
                    bool searchResultNegE = negInput.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(negInput.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultNegE;
                case "A":
                    bool searchResultA = output.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(output.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultA;
                case "!A":
                    bool searchResultNegA = negOutput.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(negOutput.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultNegA;
                case "M":
                    bool searchResultM = merker.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(merker.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultM;
                case "!M":
                    bool searchResultNegM = negMerker.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(negMerker.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultNegM;
                case "F":
                    bool searchResultF = flag.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(flag.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultF;
                case "!F":
                    bool searchResultNegF = negFlag.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(negFlag.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultNegF;
                case "T":
                    bool searchResultTimerFlag = timerFlag.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(timerFlag.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultTimerFlag;
                case "!T":
                    bool searchResultNegTimerFlag = negTimerFlag.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(negTimerFlag.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultNegTimerFlag;
                case "S":
                    bool searchResultSensorFlag = sensorFlag.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(sensorFlag.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultSensorFlag;
                case "!S":
                    bool searchResultNegSensorFlag = negSensorFlag.SetRule(index, rule);
                    this.CheckGeneralRuleAndListView(negSensorFlag.HaveGeneralRule, paraShortCut, index, rule);
                    return searchResultNegSensorFlag;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The integer index is turned into its string form, so 3 and "3" address the same entry.
        /// </summary>
        public bool SetParameterRule(string paraShortCut, int index, string rule)
        {
            return this.SetParameterRule(paraShortCut, index.ToString(), rule);
        }

        /// <summary>
        /// Returns an empty string when the parameter is not visible or when Hide contains the
        /// shortcut plus index. Otherwise the result always starts with a space. It is built from
        /// the stored rule when one is found, and from the shortcut and index when not.
        /// </summary>
        public string GetParameterRule(string paraName, string paraShortCut, string index)
        {
            if (this.Visible && !this.IsHidden(paraShortCut + index))
            {
                string resultString = string.Empty;
                bool searchResult = false;

                // A shortcut with no case here, such as "!EIN", leaves searchResult false, so the
                // fallback formatting below is used.
                switch (paraShortCut)
                {
                    case "num":
                    case "Num":
                    case "nUm":
                    case "nuM":
                    case "NUm":
                    case "nUM":
                    case "NuM":
                    case "NUM":
                        searchResult = number.GetRule(index, out resultString);
                        break;
                    case "i":
                        searchResult = counter.GetRule(index, out resultString);
                        break;
                    case "bin":
                        searchResult = binOutput.GetRule(index, out resultString);
                        break;
                    case "binin":
                        searchResult = binInput.GetRule(index, out resultString);
                        break;
                    case "t":
                        searchResult = timer.GetRule(index, out resultString);
                        break;
                    case "ana":
                        searchResult = anaOutput.GetRule(index, out resultString);
                        break;
                    case "anain":
                        searchResult = anaInput.GetRule(index, out resultString);
                        break;
                    case "p":
                        searchResult = intParameter.GetRule(index, out resultString);
                        break;
                    case "EIN":
                    case "AUS":
                        searchResult = booleanLiteral.GetRule(paraShortCut, out resultString);
                        break;
                    case "E":
                        searchResult = input.GetRule(index, out resultString);
                        break;
                    case "!E":
                        searchResult = negInput.GetRule(index, out resultString);
                        break;
                    case "A":
                        searchResult = output.GetRule(index, out resultString);
                        break;
                    case "!A":
                        searchResult = negOutput.GetRule(index, out resultString);
                        break;
                    case "M":
                        searchResult = merker.GetRule(index, out resultString);
                        break;
                    case "!M":
                        searchResult = negMerker.GetRule(index, out resultString);
                        break;
                    case "F":
                        searchResult = flag.GetRule(index, out resultString);
                        break;
                    case "!F":
                        searchResult = negFlag.GetRule(index, out resultString);
                        break;
                    case "T":
                        searchResult = timerFlag.GetRule(index, out resultString);
                        break;
                    case "!T":
                        searchResult = negTimerFlag.GetRule(index, out resultString);
                        break;
                    case "S":
                        searchResult = sensorFlag.GetRule(index, out resultString);
                        break;
                    case "!S":
                        searchResult = negSensorFlag.GetRule(index, out resultString);
                        break;
                }

                // When a unit is set, it follows the value after a single space.
                string strPUnit = string.Empty;
                if (paramUnit != string.Empty)
                {
                    strPUnit = " " + paramUnit;
                }

                // ParamName is used when it is set or when IsEmptyName asks for it. Only the
                // remaining path appends "=" to the caller's name; for example, caller name
                // "Speed" with an empty ParamName and IsEmptyName false gives "Speed=".
                if (!(this.ParamName == string.Empty) | this.isEmptyName)
                {
                    paraName = this.ParamName;
                }
                else
                {
                    paraName = paraName + "=";
                }
                if (searchResult)
                {
                    // With no ParamName and IsEmptyName false, a found rule is shown without a
                    // name: rule "fast" with unit "m/s" gives " fast m/s".
                    if (this.ParamName == string.Empty && !this.isEmptyName)
                    {
                        return string.Format(" {0}{1}", resultString, strPUnit);
                    }
                    else
                    {
                        return string.Format(" {0}{1}{2}", paraName, resultString, strPUnit);
                    }
                }
                else
                {
                    // Without a stored rule, EIN and AUS and their negated forms are printed by
                    // shortcut alone, for example " Speed=EIN".
                    if (paraShortCut == "EIN" | paraShortCut == "AUS" |
                        paraShortCut == "!EIN" | paraShortCut == "!AUS")
                    {
                        return string.Format(" {0}{1}{2}", paraName, paraShortCut, strPUnit);
                    }
                    else if(paraShortCut.ToLower() == "num".ToLower())
                    {
                        return string.Format(" {0}{1}{2}", paraName, index, strPUnit);
                    }
                    else
                    {
                        // Other shortcuts print the shortcut and index together: "E" with "12"
                        // gives " Speed=E12".
                        return string.Format(" {0}{1}{2}{3}", paraName, paraShortCut, index, strPUnit);
                    }
                }
            }
            return string.Empty;
        }

        public string GetParameterRule(string paraName, string paraShortCut, int index)
        {
            return this.GetParameterRule(paraName, paraShortCut, index.ToString());
        }

        public string Hide { get; set; }

        public bool Visible
        {
            get{ return visible; }
            set{ visible = value; }
        }

        /// <summary>
        /// Hide is searched as one string, case-insensitively, for any occurrence of the value, so
        /// Hide "e12" hides "E12". A null or empty Hide hides nothing.
        /// </summary>
        public bool IsHidden(string parValue)
        {
            return
                !string.IsNullOrEmpty(Hide)
                &&
                (Hide.IndexOf(parValue, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public string ParamName
        {
            get{ return paramName; }
            set{ paramName = value; }
        }

        public string ParamUnit
        {
            get{ return paramUnit; }
            set{ paramUnit = value; }
        }

        /// <summary>
        /// Reports true only when list mode was requested, no list entry was rejected, and no
        /// general rule was seen. The setter stores only the request.
        /// </summary>
        public bool IsList
        {
            get{ return isList && !listError && !haveGeneralRule; }
            set{ isList = value; }
        }

        public bool IsEmptyName
        {
            get { return isEmptyName; }
            set { isEmptyName = value; }
        }

        public bool HaveGeneralRule
        {
            get{ return haveGeneralRule; }
        }

        /// <summary>
        /// A rule counts as general when its table reports one and the index contains "*n" in any
        /// case. Such a rule sets haveGeneralRule and is not added to the list view. Any other rule
        /// goes into the list view under shortcut plus index, and a rejected insert sets listError.
        /// Warnings are traced only if IsList was already set, so rules stored before that produce
        /// no warning but still turn list mode off.
        /// </summary>
        private void CheckGeneralRuleAndListView(bool IsGeneraloperandRule,
            string paraShortCut, string index, string rule)
        {
            if (IsGeneraloperandRule && index.ToLower().IndexOf("*n") >= 0)
            {
                haveGeneralRule = true;
                if (isList)
                {
                    Trace.TraceWarning(
                        string.Format(
                        "MELLETOR-User.ini error: Parameter (Enum=true) and general rule like ({0}{1}) not allowed."
                        , paraShortCut, index));
                }
            }
            else if (!listView.SetRule(string.Format("{0}{1}", paraShortCut, index), rule))
            {
                listError = true;
                if (isList)
                {
                    Trace.TraceWarning(
                    string.Format(
                    "MELLETOR-User.ini error. Value ({0}{1}) already exist."
                    , paraShortCut, index));
                }
            }
        }

        public ListView ListItems
        {
            get{ return listView; }
        }

        public bool HasDryRun { get; private set; }

        /// <summary>
        /// Registration in the parent is keyed by Key, so repeated calls leave a single entry.
        /// </summary>
        internal void SetDryRun()
        {
            HasDryRun = true;
            if (this.ParentGroup != null)
            {
                this.ParentGroup.SetDryRun(this);
            }
        }
    }

    /// <summary>
    /// The constructor creates ten parameters, P1 to P10, each with this group as its parent and
    /// its property name as Key.
    /// </summary>
    public class SubGroup
    {
        /// <summary>
        /// Parameters of this group marked for dry run, keyed by their Key.
        /// </summary>
        private Dictionary<string, Parameter> dryRunParam;
        private bool hasDryRun = false;

        public Dictionary<string, Parameter> DryRunParam
        {
            get { return dryRunParam; }
        }

        private string name = string.Empty;
        /// <summary>
        /// The named properties and GetParameter both read this table, so a value assigned through
        /// P3 is what GetParameter("P3") returns.
        /// </summary>
        private Hashtable parameters = new Hashtable(10);

        public SubGroup()
        {
            // i runs from 1 to 10, producing the keys P1 to P10 used by the properties below.
            for (int i = 1; i < 11; i++)
            {
                string pName = "P" + i.ToString();
                parameters.Add(pName, new Parameter(this, pName));
            }

            dryRunParam = new Dictionary<string, Parameter>();
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public Parameter P1
        {
            get { return (Parameter)parameters["P1"]; }
            set { parameters["P1"] = value; }
        }

        public Parameter P2
        {
            get { return (Parameter)parameters["P2"]; }
            set { parameters["P2"] = value; }
        }

        public Parameter P3
        {
            get { return (Parameter)parameters["P3"]; }
            set { parameters["P3"] = value; }
        }

        public Parameter P4
        {
            get { return (Parameter)parameters["P4"]; }
            set { parameters["P4"] = value; }
        }

        public Parameter P5
        {
            get { return (Parameter)parameters["P5"]; }
            set { parameters["P5"] = value; }
        }

        public Parameter P6
        {
            get { return (Parameter)parameters["P6"]; }
            set { parameters["P6"] = value; }
        }

        public Parameter P7
        {
            get { return (Parameter)parameters["P7"]; }
            set { parameters["P7"] = value; }
        }

        public Parameter P8
        {
            get { return (Parameter)parameters["P8"]; }
            set { parameters["P8"] = value; }
        }

        public Parameter P9
        {
            get { return (Parameter)parameters["P9"]; }
            set { parameters["P9"] = value; }
        }

        public Parameter P10
        {
            get { return (Parameter)parameters["P10"]; }
            set { parameters["P10"] = value; }
        }

        public bool HasDryRun { get; private set; }

        /// <summary>
        /// HasDryRun stays true once set. A parameter already registered under its Key is not added
        /// again.
        /// </summary>
        internal void SetDryRun(Parameter currParam)
        {
            HasDryRun = true;
            if (!dryRunParam.ContainsKey(currParam.Key))
            {
                dryRunParam.Add(currParam.Key, currParam);
            }
        }

        /// <summary>
        /// The lookup is an exact, case-sensitive string match, so "p1" or "P11" returns null.
        /// </summary>
        public Parameter GetParameter(string parameterName)
        {
            if (parameters.Contains(parameterName))
            {
                return (Parameter)parameters[parameterName];
            }

            return null;
        }

        /// <summary>
        /// Numbers outside 1 to 10, such as 0 or 11, return null because those keys do not exist.
        /// </summary>
        public Parameter GetParameter(int parameterNo)
        {
            return this.GetParameter(string.Format("P{0}", parameterNo));
        }
    }


    /// <summary>
    /// An ArrayList of SubGroups with ten parameters of its own. Those parameters come from the
    /// parameterless constructor, so they have no parent group and their dry-run marking reaches no
    /// SubGroup.
    /// </summary>
    public class MainGroup : ArrayList
    {
        private string title = string.Empty;
        private string name = string.Empty;
        private Parameter p1 = new Parameter();
        private Parameter p2 = new Parameter();
        private Parameter p3 = new Parameter();
        private Parameter p4 = new Parameter();
        private Parameter p5 = new Parameter();
        private Parameter p6 = new Parameter();
        private Parameter p7 = new Parameter();
        private Parameter p8 = new Parameter();
        private Parameter p9 = new Parameter();
        private Parameter p10 = new Parameter();

        public MainGroup()
        {
        }

        public MainGroup(string title)
        {
            this.title = title;
        }

        public MainGroup(string title, string name)
        {
            this.title = title;
            this.name = name;
        }

        /// <summary>
        /// Returns the zero-based index at which the sub-group was stored.
        /// </summary>
        public int AddSubGroup(SubGroup value)
        {

            return this.Add(value);
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
            }
        }

        public string Tilte
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Each P getter returns null while Name is empty, even though the parameter exists. The
        /// setters store the value regardless of Name.
        /// </summary>
        public Parameter P1
        {
            get { if (name != string.Empty) { return p1; } else return null; }
            set { p1 = value; }
        }

        public Parameter P2
        {
            get { if (name != string.Empty) { return p2; } else return null; }
            set { p2 = value; }
        }

        public Parameter P3
        {
            get { if (name != string.Empty) { return p3; } else return null; }
            set { p3 = value; }
        }

        public Parameter P4
        {
            get { if (name != string.Empty) { return p4; } else return null; }
            set { p4 = value; }
        }

        public Parameter P5
        {
            get { if (name != string.Empty) { return p5; } else return null; }
            set { p5 = value; }
        }

        public Parameter P6
        {
            get { if (name != string.Empty) { return p6; } else return null; }
            set { p6 = value; }
        }

        public Parameter P7
        {
            get { if (name != string.Empty) { return p7; } else return null; }
            set { p7 = value; }
        }

        public Parameter P8
        {
            get { if (name != string.Empty) { return p8; } else return null; }
            set { p8 = value; }
        }

        public Parameter P9
        {
            get { if (name != string.Empty) { return p9; } else return null; }
            set { p9 = value; }
        }

        public Parameter P10
        {
            get { if (name != string.Empty) { return p10; } else return null; }
            set { p10 = value; }
        }

        /// <summary>
        /// Takes a one-based number: 1 returns the first sub-group, while 0, a negative number or
        /// anything above Count returns null.
        /// </summary>
        public SubGroup GetSubGroup(int no)
        {
            if ((no > 0) & (no <= this.Count))
            {
                return (SubGroup)(this[no - 1]);
            }
            return null;
        }

        /// <summary>
        /// The lookup goes through the P properties, so it returns null while Name is empty and for
        /// any name other than exactly "P1" to "P10".
        /// </summary>
        public Parameter GetParameter(string parameterName)
        {
            switch (parameterName)
            {
                case "P1": return P1;
                case "P2": return P2;
                case "P3": return P3;
                case "P4": return P4;
                case "P5": return P5;
                case "P6": return P6;
                case "P7": return P7;
                case "P8": return P8;
                case "P9": return P9;
                case "P10": return P10;
                default: return null;
            }
        }

        public Parameter GetParameter(int parameterNo)
        {
            return this.GetParameter(string.Format("P{0}", parameterNo));
        }
    }
}
