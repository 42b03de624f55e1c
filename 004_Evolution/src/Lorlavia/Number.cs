/*
 * Represents a number entity whose interfaces are numeric operators, each pointing back at this
 * number. The space pairs operators of equal type and combines the two numbers' States into new
 * Number results. A Number holds no abstracta or interactions, so the aggregate members throw and
 * the counters report zero.
 */
using System;

namespace Evolution.Lorlavia
{
	public class Number : IAbstract
	{
		/// <summary>
		/// A default number carries one operator of each of the five types, so it can pair with any
		/// operator; its value stays 0.0.
		/// </summary>
		public Number()
		{
			this.numericOperators = new NumericOperator[] { new NumericOperator(this, NumericOperatorType.None),
															new NumericOperator(this, NumericOperatorType.Add),
															new NumericOperator(this, NumericOperatorType.Substract),
															new NumericOperator(this, NumericOperatorType.Multiply),
															new NumericOperator(this, NumericOperatorType.Divide) };
		}

		public Number(double numericValue)
		{
			this.numericValue = numericValue;

			this.numericOperators = new NumericOperator[] { new NumericOperator(this, NumericOperatorType.None),
															new NumericOperator(this, NumericOperatorType.Add),
															new NumericOperator(this, NumericOperatorType.Substract),
															new NumericOperator(this, NumericOperatorType.Multiply),
															new NumericOperator(this, NumericOperatorType.Divide) };
		}

		/// <summary>
		/// Gives the number a single operator of the given type, so it can pair only with operators
		/// of that type; NumericalSpace.CreateResources builds its resources this way.
		/// </summary>
		public Number(double numericValue, NumericOperatorType numericOperatorType)
		{
			this.numericValue = numericValue;
			this.numericOperators = new NumericOperator[] { new NumericOperator(this, numericOperatorType) };
		}

		public AbstractType AbstractType
		{
			get
			{
				return AbstractType.Entity;
			}
		}

		public IAbstract Replicate()
		{
			throw new NotImplementedException("Number.Replicate");
		}

		public bool Processed
		{
			get
			{
				return this.processed;
			}
			set
			{
				this.processed = value;
			}
		}

		public bool IsInteracting
		{
			get
			{
				return (this.CountInteractions > 0);
			}
		}

		/// <summary>
		/// CountInteractions is always 0 and every constructor creates at least one operator, so
		/// this is always false and Pool.GetNonFinalizedAbstracta keeps every Number.
		/// </summary>
		public bool IsFinalized
		{
			get
			{
				return (this.CountInteractions == this.CountInterfaces);
			}
		}

		public int CountInterfaces
		{
			get
			{
				return this.numericOperators.Length;
			}
		}

		/// <summary>
		/// Returns the specific, numeric value as the state of this number entity
		/// </summary>
		public double State
		{
			get
			{
				return this.numericValue;
			}
		}

		/// <summary>
		/// Every number reports type 1, so Pool files all Numbers under the same dictionary key.
		/// </summary>
		public int Type
		{
			get
			{	
				return 1;
			}
		}

		public int CountAbstracta
		{
			get
			{
				return 0;
			}
		}

		public int CountInteractions
		{
			get
			{
				return 0;
			}
		}



		/// <summary>
		/// The index runs from 0 to CountInterfaces - 1: a default number accepts 0 to 4, a
		/// single-operator number only 0.
		/// </summary>
		public IInterface GetInterface(int index)
		{
			return this.numericOperators[index];
		}

		/// <summary>
		/// Prints the value with two decimals, e.g. "Number N = 3.00" for 3.
		/// </summary>
		public override string ToString()
		{
			return "Number N = " + this.numericValue.ToString("F2");
		}

		public void Add(IAbstract _abstract)
		{
			throw new NotSupportedException("Number.Add(_abstract): A number is an entity type and therefore cannot include another number");
		}

		public void Add(IInteraction interaction)
		{
			throw new NotSupportedException("Number.Add(interactions): A number cannot aggregate interactions in this version");
		}

		public IAbstract GetAbstract(int index)
		{
			throw new NotSupportedException("Number.GetAbstract: A number is an entity type and therefore cannot include another number");
		}

		public IInteraction GetInteraction(int index)
		{
			throw new NotSupportedException("Number.GetInteraction: A number is an entity type and therefore cannot include interactions");
		}

		public void DebugOut()
		{
			System.Diagnostics.Debug.WriteLine(this.ToString());

			System.Diagnostics.Debug.WriteLine("Associated Interfaces of Number N as basic Numeric Operators");

			for (int i = 0; i < this.numericOperators.Length; i++)
			{
				System.Diagnostics.Debug.WriteLine(this.numericOperators[i].ToString());
			}
		}

		/// <summary>
		/// The numeric value representing the state of this number
		/// </summary>
		private double numericValue = 0.0;

		/// <summary>
		/// An array containing all numeric operator types
		/// </summary>
		private NumericOperator[] numericOperators = null;

		private bool processed = false;
	}
}
