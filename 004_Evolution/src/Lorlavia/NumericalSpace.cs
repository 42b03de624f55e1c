/*
 * Lets numbers react through their operators: a pair of equal-type numeric operators forms a
 * NumericOperation, and triggering it yields a new Number computed from the two numbers' states.
 * The interaction score rates two abstracta by the share of compatible operator pairs, and
 * CreateResources seeds the space with 100 multiply-only numbers.
 */
using System;

namespace Evolution.Lorlavia
{
	public class NumericalSpace : Space
	{
		public NumericalSpace()
		{
		}

		/// <summary>
		/// The share of operator pairs O(A) - O(B) that match; it lies in [0, 1] already, so
		/// normalizing changes nothing
		/// </summary>
		protected override double CalculateInteractionScore(IAbstract abstractA, IAbstract abstractB, bool normalize)
		{
			if (abstractA == null)
			{
				throw new ArgumentNullException("abstractA");
			}

			if (abstractB == null)
			{
				throw new ArgumentNullException("abstractB");
			}

			// Every ordered pair of interfaces is tested, so the count is at most the product of
			// both interface counts.
			int countMatching = 0;

			for (int i = 0; i < abstractA.CountInterfaces; i++)
			{
				for (int j = 0; j < abstractB.CountInterfaces; j++)
				{
					if (abstractA.GetInterface(i).IsCompatibleWith(abstractB.GetInterface(j)))
					{
						countMatching++;
					}
				}
			}

			// For example, two default numbers have 5 × 5 = 25 pairs, of which 5 match, scoring
			// 0.2; two multiply-only numbers score 1/1 = 1.0; abstracta without interfaces score
			// 0.
			int countPairs = abstractA.CountInterfaces * abstractB.CountInterfaces;

			return (countPairs > 0) ? (double)countMatching / countPairs : 0.0;
		}

		/// <summary>
		/// Two numeric operators form an operation when their operator types match
		/// </summary>
		protected override bool CanFormInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			return interfaceA is NumericOperator && interfaceB is NumericOperator && interfaceA.IsCompatibleWith(interfaceB);
		}

		/// <summary>
		/// Sets up the interaction A-I //- O(A) - O(B) - I - B// between the specified interfaces
		/// </summary>
		/// <param name="interfaceA"></param>
		/// <param name="interfaceB"></param>
		/// <returns></returns>
		protected override IInteraction FormInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			if (interfaceA is NumericOperator == false)
			{
				throw new InvalidCastException("NumericalSpace.SetupInteraction: The specified interface A is not of the expected type [NumericOperator]");
			}

			if (interfaceB is NumericOperator == false)
			{
				throw new InvalidCastException("NumericalSpace.SetupInteraction: The specified interface B is not of the expected type [NumericOperator]");
			}

			NumericOperator numericOperatorA = interfaceA as NumericOperator;
			NumericOperator numericOperatorB = interfaceB as NumericOperator;

			// This also rejects a pair of two None operators, even though CanFormInteraction
			// accepts it, because GetMatchingOperatorType returns None for that pair.
			if (NumericOperatorType.None == NumericOperator.GetMatchingOperatorType(numericOperatorA, numericOperatorB))
			{
				throw new InvalidOperationException("NumericalSpace.SetupInteraction: Numeric operators O(A) and O(B) are not compatible, because of a different operator type");
			}

			return new NumericOperation(numericOperatorA, numericOperatorB);
		}

		/// <summary>
		/// Triggers the specified interaction: O(A) - O(B) results in a set of product abstracta
		/// </summary>
		/// <param name="interaction"></param>
		/// <returns></returns>
		protected override IAbstract[] TriggerInteraction(IInteraction interaction)
		{
			// precondition checks...

			if (interaction == null)
			{
				throw new ArgumentNullException("interaction");
			}

			// Interfaces of another kind become null here and make GetMatchingOperatorType throw
			// ArgumentNullException.
			NumericOperator numericOperatorA = interaction.InterfaceA as NumericOperator;
			NumericOperator numericOperatorB = interaction.InterfaceB as NumericOperator;

			NumericOperatorType numericOperatorType = NumericOperator.GetMatchingOperatorType(numericOperatorA, numericOperatorB);

			Number numberA = interaction.InterfaceA.Abstract as Number;
			Number numberB = interaction.InterfaceB.Abstract as Number;

			// Operand order follows the interaction, giving A - B and A / B, so swapping the
			// interfaces changes the result; dividing by a zero state follows double rules and
			// gives infinity or NaN. For example, Multiply with states 3 and 4 gives one Number of
			// 12 that carries all five operators.
			switch (numericOperatorType)
			{
				case NumericOperatorType.None:
					// Yields a default Number with value 0.0.
					return new IAbstract[] { new Number() };

				case NumericOperatorType.Add:
					return new IAbstract[] { new Number(numberA.State + numberB.State) };

				case NumericOperatorType.Substract:
					return new IAbstract[] { new Number(numberA.State - numberB.State) };

				case NumericOperatorType.Multiply:
					return new IAbstract[] { new Number(numberA.State * numberB.State) };

				case NumericOperatorType.Divide:
					return new IAbstract[] { new Number(numberA.State / numberB.State) };

				default:
					throw new NotImplementedException("NumericalSpace.TriggerInteraction: The specified type of numeric operation is not supported: " + numericOperatorType.ToString());
			}
		}

		protected override Space CreateNewSpace()
		{
			return new NumericalSpace();
		}

		public void CreateResources()
		{
			const int maxResources = 100;

			// Values run from 1 to 100, each with only a Multiply operator, so these resources
			// pair only with Multiply operators.
			for (int i = 0; i < maxResources; i++)
			{
				this.Add(new Number((double)(i + 1), NumericOperatorType.Multiply));
			}
		}
	}
}
