// Stand-in for the 1D engine's control data: sensors, control state machines, the targets of
// their actions, and the time series and tables their expressions look up.
using System.Collections.Generic;
using LANNOLOR.Math.Expression;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ControlModule
{
    /// <summary>
    /// What a sensor is placed on.
    /// </summary>
    public enum SensorLocationType
    {
        Global,
        Location,
        Node,
        Reach,
        Structure,
        ControlStructureUpstream,
        ControlStructureDownstream,
        Action,
        ActionActiveTime,
        HDModuleIterationNumber,
        User,
        Ic,
        AORule,
        AOModule
    }

    /// <summary>
    /// The kind of structure a control rule acts on.
    /// </summary>
    public enum ControlType
    {
        Gate,
        Pump,
        DirectDischarge,
        Dambreak
    }

    /// <summary>
    /// The parameter of a structure that a control rule sets.
    /// </summary>
    public enum ControllableParameter
    {
        None,
        Discharge,
        Dambreak,
        MinimumLevel,
        MaximumLevel,
        MinDischarge,
        MaxDischarge,
        StartLevel,
        StopLevel
    }

    /// <summary>
    /// A sensor: the quantity it measures and where.
    /// </summary>
    public class SensorDescription
    {
        public Quantity Quantity { get; set; }

        public SensorLocationType LocationType { get; set; }

        /// <summary>
        /// The id of the structure (or other object) the sensor is placed on.
        /// </summary>
        public string LocationId { get; set; }

        /// <summary>
        /// The place in the network, for a sensor at a location.
        /// </summary>
        public Location Location { get; set; }
    }

    /// <summary>
    /// The structure and the control of it that an action acts on.
    /// </summary>
    public class ActionTargetDescription
    {
        public string TargetId { get; set; }

        /// <summary>
        /// What the action controls, e.g. "Set", "Open", "MinLevel", "Start".
        /// </summary>
        public string TargetControl { get; set; }
    }

    /// <summary>
    /// A time series that expressions look up by its id: a file and one of its items.
    /// </summary>
    public class TimeSeriesInfo
    {
        public FilePath FilePath { get; set; }

        /// <summary>
        /// Item number, counted from one.
        /// </summary>
        public int ItemNumber { get; set; }

        public string ItemName { get; set; }
    }

    /// <summary>
    /// A condition on sensor values.
    /// </summary>
    public class LogicalCondition
    {
        public MathExpression Expression { get; set; }
    }

    /// <summary>
    /// A transition of a state machine, taken when its condition holds.
    /// </summary>
    public class StateTransition
    {
        public LogicalCondition LogicalCondition { get; set; }
    }

    /// <summary>
    /// The transitions of a state machine, one per state.
    /// </summary>
    public class StateTransitionTable
    {
        public List<StateTransition> StateTransitions { get; set; } = new List<StateTransition>();
    }

    /// <summary>
    /// A state of a control state machine: the action done while in it.
    /// </summary>
    public class ControlState
    {
        public IAction Action { get; set; }

        public StateTransitionTable TransitionTable { get; set; } = new StateTransitionTable();
    }

    /// <summary>
    /// A control rule: states with their actions and the transitions between them.
    /// </summary>
    public class ControlStateMachine
    {
        public List<ControlState> States { get; set; } = new List<ControlState>();
    }

    /// <summary>
    /// The control setup of a network.
    /// </summary>
    public class ControlData
    {
        /// <summary>
        /// Sensors by their id.
        /// </summary>
        public Dictionary<string, SensorDescription> SensorDescriptions { get; set; } = new Dictionary<string, SensorDescription>();

        public List<ControlStateMachine> ControlStateMachines { get; set; } = new List<ControlStateMachine>();

        /// <summary>
        /// The targets of actions, by action id. Unchanged and no-operation actions may have none.
        /// </summary>
        public Dictionary<string, ActionTargetDescription> ActionTargetDescriptions { get; set; } = new Dictionary<string, ActionTargetDescription>();

        /// <summary>
        /// The time series that TSLookup('id') calls name, by id.
        /// </summary>
        public Dictionary<string, TimeSeriesInfo> TimeSeriesInfos { get; set; } = new Dictionary<string, TimeSeriesInfo>();

        /// <summary>
        /// The tables that TableLookup('id', input) calls name, by id.
        /// </summary>
        public Dictionary<string, IAnyTable> TableInfos { get; set; } = new Dictionary<string, IAnyTable>();
    }
}
