/*
 * Connection point of an abstract, with a settable state, a sender/receiver kind and a
 * compatibility test.
 */
namespace Evolution.Lorlavia
{
	public interface IInterface
	{
		IAbstract Abstract { get; }

		InterfaceState InterfaceState { get; set; }

		InterfaceType InterfaceType { get; }

		int Type { get; }

		bool IsCompatibleWith(IInterface interfaceX);

		void DebugOut();
	}
}
