// Stand-in for the host program's control setup: sensors, control rules of structures with
// their rules, and PID controller parameters.
using System;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// Where a sensor is placed.
    /// </summary>
    public enum SensorLocationType
    {
        None,
        Global,
        AlongLength,
        StructureUp,
        StructureDown
    }

    /// <summary>
    /// What a sensor measures.
    /// </summary>
    public enum SensorType
    {
        None,
        Time,
        WaterLevel,
        Discharge,
        Rain,
        Wind,
        ScaleFactor,
        GateOpeningHeight
    }

    /// <summary>
    /// The kind of structure a sensor is placed at.
    /// </summary>
    public enum ControlStructureType
    {
        None,
        GateStructure,
        PumpStructure,
        DirectDischargeStructure
    }

    /// <summary>
    /// What a rule does to its structure.
    /// </summary>
    public enum ActionControlType
    {
        NoChange,
        ToValue,
        QRelation,
        PumpOn,
        PIDController
    }

    /// <summary>
    /// Where the value of a rule comes from.
    /// </summary>
    public enum ActionValueType
    {
        None,
        Value,
        Timeseries,
        TableInput,
        Table,
        Change,
        Open,
        Close
    }

    /// <summary>
    /// A control sensor.
    /// </summary>
    public class SensorPfs : GenericObjectBase
    {
        public SensorPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string ID { get; set; }

        public SensorType Type { get; set; }

        public SensorLocationType LocType { get; set; }

        /// <summary>
        /// The branch of a sensor at a location, or the location id of a global sensor.
        /// </summary>
        public string BranchName { get; set; }

        public double Chainage1 { get; set; }

        /// <summary>
        /// The ObjectID of the structure a sensor at a structure is placed at.
        /// </summary>
        public Guid StructureID { get; set; }

        public ControlStructureType ControlStructureType { get; set; }
    }

    /// <summary>
    /// A row of a rule's table: the output for an input.
    /// </summary>
    public class TableInputItem : LannolorSePfsBase
    {
        public TableInputItem(RootPfs rootPfs)
        {
        }

        public double Input { get; set; }

        public double Output { get; set; }
    }

    /// <summary>
    /// One rule of a control rule: the condition under which it applies and its action.
    /// </summary>
    public class RulePfs : LannolorSePfsBase
    {
        public RulePfs(RootPfs rootPfs)
        {
        }

        public string Description { get; set; }

        /// <summary>
        /// The condition (for a PID rule, the reference value) as an expression.
        /// </summary>
        public string Condition { get; set; }

        public ActionControlType ActionControlType { get; set; }

        public ActionValueType ActionValueType { get; set; }

        /// <summary>
        /// The value as an expression.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The factor on the value, time series or table, as an expression.
        /// </summary>
        public string Scale { get; set; }

        /// <summary>
        /// The time series of a time-series value.
        /// </summary>
        public LannolorSeDfsSelection TSFile { get; } = new LannolorSeDfsSelection();

        public LannolorSEPfsListBase<TableInputItem> TableInput { get; } = new LannolorSEPfsListBase<TableInputItem>();

        /// <summary>
        /// The input of the table, as an expression.
        /// </summary>
        public string TableInputString { get; set; }

        /// <summary>
        /// The ObjectID of the PID parameters of a PID rule.
        /// </summary>
        public Guid PIDObjectID { get; set; }

        /// <summary>
        /// The regulated value of a PID rule, as an expression.
        /// </summary>
        public string PIDControlInput { get; set; }
    }

    /// <summary>
    /// The control of one structure: which parameter it sets, by which rules.
    /// </summary>
    public class ControlRulePfs : GenericObjectBase
    {
        public ControlRulePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string ID { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The ObjectID of the controlled structure.
        /// </summary>
        public Guid StructureID { get; set; }

        public ControlType Type { get; set; }

        public ControllableParameter Controllableparameter { get; set; }

        public LannolorSEPfsListBase<RulePfs> RuleList { get; } = new LannolorSEPfsListBase<RulePfs>();
    }

    /// <summary>
    /// Parameters of a PID controller; periods in hours.
    /// </summary>
    public class PIDParameterPfs : GenericObjectBase
    {
        public PIDParameterPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// Integration period, hours.
        /// </summary>
        public double Ti { get; set; }

        /// <summary>
        /// Derivation period, hours.
        /// </summary>
        public double Td { get; set; }

        /// <summary>
        /// Weights of the current and two previous time steps.
        /// </summary>
        public double A1 { get; set; }

        public double A2 { get; set; }

        public double A3 { get; set; }

        /// <summary>
        /// Proportionality factor.
        /// </summary>
        public double K { get; set; }
    }

    /// <summary>
    /// The control setup: sensors, control rules and PID parameters.
    /// </summary>
    public class ControlPfs : LannolorSePfsBase
    {
        public ControlPfs(RootPfs rootPfs)
        {
        }

        public MHydroListBase<SensorPfs> SensorList { get; } = new MHydroListBase<SensorPfs>();

        public MHydroListBase<ControlRulePfs> ControlRuleList { get; } = new MHydroListBase<ControlRulePfs>();

        public MHydroListBase<PIDParameterPfs> PIDParameterList { get; } = new MHydroListBase<PIDParameterPfs>();
    }
}
