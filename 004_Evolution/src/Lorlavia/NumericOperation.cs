/*
 * Defines an Interaction built from two NumericOperator values, both passed unchanged to the base
 * constructor.
 */
namespace Evolution.Lorlavia
{
    public class NumericOperation : Interaction
    {
        public NumericOperation(NumericOperator numericOperatorA, NumericOperator numericOperatorB)
            : base(numericOperatorA, numericOperatorB)
        {
        }
    }
}
