using System;

namespace Mathematics
{
	/// <summary>This class implements simple one dimensional mathematical test function</summary>
	public class TestFunction2D : IFunction
	{
		/// <summary>Specifies the typef of a mathematical function to use</summary>
		public enum Type
		{
			Linear,
			Quadratic,
			Sin,
			Cos,
			Tan,
			Exp,
			Log,
		}


		/// <summary>The type of function to use</summary>
		private TestFunction2D.Type functionType = Type.Linear;


		/// <summary>Constructs an instance of this class</summary>
		public TestFunction2D()
		{
			// Do nothing
		}

		/// <summary>Gets or sets the current function type</summary>
		public Type FunctionType
		{
			get { return functionType; }
			set { functionType = value; }
		}

		/// <summary>Gets the number of function arguments</summary>
		public int CountArguments
		{
			get { return 1; }
		}

		/// <summary>Calculates the value of the function</summary>
		/// <param name="argument">The argument of the function</param>
		/// <returns>The value of the function</returns>
		public double GetValue(double argument)
		{
			// An enum value outside the listed cases yields 0.0.
			double value = 0.0;

			switch (functionType)
			{
				case TestFunction2D.Type.Linear:
					value = argument;
					break;

				case TestFunction2D.Type.Quadratic:
					value = argument * argument;
					break;

				case TestFunction2D.Type.Sin:
					value = Math.Sin(argument);
					break;

				case TestFunction2D.Type.Cos:
					value = Math.Cos(argument);
					break;

				case TestFunction2D.Type.Tan:
					value = Math.Tan(argument);
					break;

				case TestFunction2D.Type.Exp:
					value = Math.Exp(argument);
					break;

				case TestFunction2D.Type.Log:
					// Natural logarithm; zero gives negative infinity and negative arguments give
					// NaN, with no exception.
					value = Math.Log(argument);
					break;
			}

			return value;
		}

		/// <summary>Calculates the value of the function</summary>
		/// <param name="arguments">A vector of arguments</param>
		/// <returns>The value of the function</returns>
		public double GetValue(Vector<double> arguments)
		{
			// Only a one-dimensional vector is accepted, matching CountArguments.
			if (arguments == null)
				throw new ArgumentNullException("arguments");

			if (arguments.Dimension != 1)
				throw new ArgumentException("The number of arguments must be 1", "arguments");

			return GetValue(arguments[0]);
		}
	}
}
