// Stand-in for the 1D engine's control actions: what a state of a control rule does.
using System;
using LANNOLOR.Math.Expression;

namespace LANNOLOR.Mike1D.ControlModule
{
    /// <summary>
    /// An action of a control state, known by its id.
    /// </summary>
    public interface IAction
    {
        string Id { get; }
    }

    /// <summary>
    /// Base of the actions: the id.
    /// </summary>
    public abstract class ActionBase : IAction
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// Leaves the target as it is.
    /// </summary>
    public class ActionUnchanged : ActionBase
    {
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    public class ActionNoOperation : ActionBase
    {
    }

    /// <summary>
    /// Switches the target (open, close, start...), named by its target description.
    /// </summary>
    public class ActionActivate : ActionBase
    {
    }

    /// <summary>
    /// Sets the target to the value of an expression.
    /// </summary>
    public class ActionSet : ActionBase
    {
        public MathExpression ValueExpression { get; set; }
    }

    /// <summary>
    /// Changes the target by the value of an expression.
    /// </summary>
    public class ActionChange : ActionBase
    {
        public MathExpression ValueExpression { get; set; }
    }

    /// <summary>
    /// Regulates the target with a PID controller, driving the regulated value towards the
    /// reference value.
    /// </summary>
    public class ActionPID : ActionBase
    {
        public TimeSpan IntegrationPeriod { get; set; }

        public TimeSpan DerivationPeriod { get; set; }

        public double WeightTimeStep1 { get; set; }

        public double WeightTimeStep2 { get; set; }

        public double WeightTimeStep3 { get; set; }

        public double ProportionalityFactor { get; set; }

        public MathExpression RegulatedExpression { get; set; }

        public MathExpression ReferenceExpression { get; set; }
    }
}
