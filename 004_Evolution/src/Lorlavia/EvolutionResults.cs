/*
 * Wraps the outcome of one evolution step: the interactions formed and, optionally, the subspace
 * they were formed in. Terminated is set directly by the bool constructor; the array constructors
 * derive it as "no interactions were formed".
 */
using System;
using System.Collections.Generic;

namespace Evolution.Lorlavia
{
    public class EvolutionResults
    {
        /// <summary>
        /// Stays null unless the two-argument constructor runs, and UsedSubSpaces reports exactly
        /// that.
        /// </summary>
        private ISpace subSpace = null;
        private List<IInteraction> interactions = null;
        /// <summary>
        /// The bool-only constructor leaves interactions empty, so GetInteractions then returns
        /// an empty array.
        /// </summary>
        private bool terminated = false;
        public EvolutionResults(bool terminated) { this.terminated = terminated; this.interactions = new List<IInteraction>(); }
        public EvolutionResults(IInteraction[] interactions)
        {
            if (interactions == null) throw new ArgumentNullException("interactions");
            // Copies the array's references into a list this object owns, so later changes to the
            // caller's array do not alter the result.
            this.interactions = new List<IInteraction>(interactions.Length);
            this.interactions.AddRange(interactions);
            // An empty array counts as termination; for example, passing new IInteraction[0] gives
            // Terminated == true.
            this.terminated = this.interactions.Count == 0;
        }
        public EvolutionResults(ISpace subSpace, IInteraction[] interactions)
        {
            if (subSpace == null) throw new ArgumentNullException("subSpace");
            if (interactions == null) throw new ArgumentNullException("interactions");
            this.subSpace = subSpace;
            this.interactions = new List<IInteraction>(interactions.Length);
            this.interactions.AddRange(interactions);
            this.terminated = this.interactions.Count == 0;
        }
        public bool Terminated { get { return terminated; } }
        public ISpace SubSpace { get { return subSpace; } }
        public bool UsedSubSpaces { get { return !(subSpace == null); } }
        /// <summary>
        /// Returns a new array on each call, so callers cannot change the stored list through it.
        /// </summary>
        public IInteraction[] GetInteractions() { return interactions.ToArray(); }
    }
}
