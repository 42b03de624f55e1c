using System;

namespace Base
{
	/// <summary>
	/// Supplies methods for executing a large (iterative) calculation step by step without blocking 
	/// the GUI thread. A visualization of the internal states during the complete execution phase is possible.
	/// </summary>
	public interface IIterativeProcessor
	{
		#region Properties

		/// <summary>Supplies the number of cycles to be expected to perform the complete calculation.</summary>
		Int32 CountCycles{ get; }

		/// <summary>Indicates whether the processor has been initialized (i.e. it's ready to execute calculation cycles).</summary>
		Boolean IsInitialized{ get; }
		#endregion

		#region Methods

		/// <summary>Resets the data used during calculation to initial state ...</summary>
		void Reset();

		/// <summary>Closes the processor - all resources involved are released ...</summary>
		void Close();

		/// <summary>Executes the next cycle of the iterative calculation. Returns whether the execution should be continued or not.</summary>
		Boolean DoNextCycle();
		#endregion
	}
}
