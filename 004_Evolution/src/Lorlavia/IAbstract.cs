/*
 * Contract for a model element, either an entity or a network, exposing its state and flags. Its
 * interfaces, the abstracta it contains and its interactions are read through count-and-index
 * accessor pairs.
 */
namespace Evolution.Lorlavia
{
	public interface IAbstract
	{
		AbstractType AbstractType { get; }

		bool IsInteracting { get; }

		bool IsFinalized { get; }

		bool Processed { get; set; }

		int CountInterfaces { get; }

		double State { get; }

		int Type { get; }

		int CountAbstracta { get; }

		int CountInteractions { get; }

		IAbstract Replicate();

		IInterface GetInterface(int index);

		void Add(IAbstract abstractX);

		void Add(IInteraction interaction);

		IAbstract GetAbstract(int index);

		IInteraction GetInteraction(int index);

		void DebugOut();
	}
}
