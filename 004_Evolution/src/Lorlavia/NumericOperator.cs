/*
 * Wraps a Number as one of its interfaces and tags it with an operator type. Both the
 * compatibility check and the shared operator type of a pair come from comparing these types, and
 * NumericalSpace uses them to decide whether two numbers combine and how.
 */
using System;

namespace Evolution.Lorlavia
{
	public class NumericOperator : IInterface
	{
		public NumericOperator(Number number, NumericOperatorType numericOperatorType)
		{
			if (number == null)
			{
				throw new ArgumentNullException("number");
			}
			
			this.number = number;
			this.numericOperatorType = numericOperatorType;
		}

		/// <summary>
		/// Returns the associated abstractum of this numeric operator
		/// </summary>
		public IAbstract Abstract
		{
			get	
			{
				return this.number;
			}
		}

		/// <summary>
		/// Gets the numeric operator type response of this interface
		/// </summary>
		/// <returns></returns>
		public NumericOperatorType NumericOperatorType
		{
			get
			{
				return this.numericOperatorType;
			}
		}

		/// <summary>
		/// Always reports ToDisposal; setting the state is not supported and throws.
		/// </summary>
		public InterfaceState InterfaceState
		{
			get
			{
				return InterfaceState.ToDisposal;
			}
			set
			{
				throw new NotImplementedException("NumericOperator.InterfaceState_set");
			}
		}

		public InterfaceType InterfaceType
		{
			get
			{
				return InterfaceType.SenderReceiver;
			}
		}

		/// <summary>
		/// Casts the enum value to an integer, so the numbering follows the values declared in
		/// NumericOperatorType.
		/// </summary>
		public int Type
		{
			get
			{
				return (int)this.numericOperatorType;
			}
		}

		public static NumericOperatorType GetMatchingOperatorType(NumericOperator numericOperatorA, NumericOperator numericOperatorB)
		{
			if (numericOperatorA == null)
			{
				throw new ArgumentNullException("numericOperatorA");
			}

			if (numericOperatorB == null)
			{
				throw new ArgumentNullException("numericOperatorB");
			}

			// Equal types yield that type and different types yield None; two None operators also
			// yield None, so a caller cannot tell that pair apart from a mismatch.
			return (numericOperatorA.NumericOperatorType == numericOperatorB.NumericOperatorType) ? numericOperatorA.NumericOperatorType : NumericOperatorType.None;
		}

		public bool IsCompatibleWith(IInterface _interface)
		{
			if (_interface == null)
			{
				throw new ArgumentNullException("_interface");
			}

			// Only another NumericOperator of the same type matches, including one that belongs to
			// the same number; any other kind of interface gives false.
			if (_interface is NumericOperator)
			{
				NumericOperator _operator = _interface as NumericOperator;

				return (this.numericOperatorType == _operator.numericOperatorType);
			}
			else
			{
				return false;
			}
		}

		public override string ToString()
		{
			return "Numeric Operator O(N) := <" + this.numericOperatorType.ToString() + ">(N)";
		}

		public void DebugOut()
		{
			System.Diagnostics.Debug.WriteLine("Interface Type of the Numeric Operator: " + this.InterfaceType.ToString());
			System.Diagnostics.Debug.WriteLine(this.ToString());

			System.Diagnostics.Debug.WriteLine("Associated abstractum as a Number N");
			System.Diagnostics.Debug.WriteLine(this.number.ToString());
		}

		/// <summary>
		/// Both fields are set only in the constructor and never reassigned afterwards.
		/// </summary>
		private NumericOperatorType numericOperatorType = NumericOperatorType.None;
		private Number number = null;
	}
}
