/*
 * Links two interfaces with a direction, a result and a type, and maps a given abstract to an
 * associated one.
 */
namespace Evolution.Lorlavia
{
	public interface IInteraction
	{
		IInterface InterfaceA { get; }

		IInterface InterfaceB { get; }

		InteractionDirection InteractionDirection { get; }

		InteractionResult InteractionResult { get; }

		InteractionType InteractionType { get; }

		IAbstract GetAbstractAssociatedTo(IAbstract xAbstract);
	}
}
