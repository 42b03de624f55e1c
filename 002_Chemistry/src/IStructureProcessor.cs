namespace Chemistry
{
	/// <summary>
	/// A processor of molecular structures (explorers, optimizers, searches, builders).
	/// </summary>
	public interface IStructureProcessor
	{
		/// <summary>Indicates whether the processor is ready to process structures.</summary>
		bool IsInitialized { get; }

		/// <summary>Closes the processing (does all termination actions).</summary>
		void Close();
	}
}
