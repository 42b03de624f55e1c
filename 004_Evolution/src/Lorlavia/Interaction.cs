/*
 * Base class for a pairing of two distinct, compatible interfaces. The constructor rejects null,
 * identical or incompatible pairs and fixes the direction from the two sender/receiver roles.
 * Result and type keep their initial values, None and Temporary, because no code in this class
 * changes them. GetAbstractAssociatedTo maps one side's abstract to the other side's.
 */
using System;

namespace Evolution.Lorlavia
{
    public abstract class Interaction : IInteraction
    {
        private IInterface interfaceA = null, interfaceB = null;
        private InteractionDirection interactionDirection = InteractionDirection.Neutral;
        private InteractionResult interactionResult = InteractionResult.None;
        private InteractionType interactionType = InteractionType.Temporary;
        protected Interaction(IInterface interfaceA, IInterface interfaceB)
        {
            if (interfaceA == null) throw new ArgumentNullException("interfaceA");
            if (interfaceB == null) throw new ArgumentNullException("interfaceB");
            // Compares references, so the pair is rejected only when both arguments are the very
            // same interface object.
            if (interfaceA == interfaceB) throw new ArgumentException("The specified interfaces I(A) and I(B) must satisfy condition: I(A) <> I(B)");
            // Compatibility is asked only of A; GetInteractionDirection still throws if the roles
            // do not form one of its three accepted pairs.
            if (!interfaceA.IsCompatibleWith(interfaceB)) throw new ArgumentException("The specified interfaces I(A) and I(B) are not compatible");

            this.interfaceA = interfaceA;
            this.interfaceB = interfaceB;
            this.interactionDirection = GetInteractionDirection(interfaceA, interfaceB);
        }
        public IInterface InterfaceA { get { return interfaceA; } }
        public IInterface InterfaceB { get { return interfaceB; } }
        public InteractionDirection InteractionDirection { get { return interactionDirection; } }
        public InteractionResult InteractionResult { get { return interactionResult; } }
        public InteractionType InteractionType { get { return interactionType; } }
        /// <summary>
        /// Compares by reference with A's abstract first. If both sides share one abstract, the
        /// first check matches and that same abstract is returned. An abstract unrelated to either
        /// side yields null.
        /// </summary>
        public IAbstract GetAbstractAssociatedTo(IAbstract xAbstract)
        {
            if (xAbstract == InterfaceA.Abstract) return interfaceB.Abstract;
            if (xAbstract == InterfaceB.Abstract) return interfaceA.Abstract;
            return null;
        }
        /// <summary>
        /// The order of A and B matters: Sender then Receiver gives Plus, the reverse gives Minus,
        /// and two SenderReceivers give Neutral. Any other mix, such as Sender with Sender, throws.
        /// </summary>
        private static InteractionDirection GetInteractionDirection(IInterface interfaceA, IInterface interfaceB)
        {
            if (interfaceA.InterfaceType == InterfaceType.Sender && interfaceB.InterfaceType == InterfaceType.Receiver)
                return InteractionDirection.Plus;
            if (interfaceA.InterfaceType == InterfaceType.Receiver && interfaceB.InterfaceType == InterfaceType.Sender)
                return InteractionDirection.Minus;
            if (interfaceA.InterfaceType == InterfaceType.SenderReceiver && interfaceB.InterfaceType == InterfaceType.SenderReceiver)
                return InteractionDirection.Neutral;
            throw new InvalidOperationException(
                "Interaction.GetInteractionDirection: The specified interfaces I(A) and I(B) are not compatible because: " +
                interfaceA.InterfaceType.ToString() + " and " + interfaceB.InterfaceType.ToString() + " are not compatible"
                );
        }
    }
}
