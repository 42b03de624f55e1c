using System;

namespace Base
{
	/// <summary>
	/// Supplies methods for executing a large (time consuming) process asynchronously without blocking 
	/// the GUI thread. A visualization of the internal progress states during the complete execution phase is possible.
	/// </summary>
	public interface IProgressMonitor
	{
	  #region Properties -------------------------------------------------------------------------

		/// <summary>Returns wether the calculation should be cancelled by the functionality behind.</summary>
		Boolean Canceled{ get; }

		/// <summary>Manages the progress level of the monitored process (values: 0 .. 1).</summary>
		Double Progress{ get; set; }

		/// <summary>Further information about the current progress location.</summary>
		String ProgressInfo{ get; set; }

		#endregion Properties ----------------------------------------------------------------------

	  #region Methods ----------------------------------------------------------------------------

		/// <summary>Resets all properties of the monitor to initial state.</summary>
		void Reset();

	  #endregion Methods -------------------------------------------------------------------------
	}
}
