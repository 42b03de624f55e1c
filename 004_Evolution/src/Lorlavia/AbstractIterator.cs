/*
 * Walks a graph of IAbstract nodes breadth-first from a start node, one node per Next call,
 * following each node's interactions to reach its neighbours. A flat list holds the current level,
 * and a processed list records every node already returned so that no node is visited twice. Level
 * counts how many interaction hops the current level is from the start, which is level 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evolution.Lorlavia
{
    public class AbstractIterator
    {
        private List<IAbstract> abstractaToProcess = new List<IAbstract>();
        private List<IAbstract> abstractaProcessed = new List<IAbstract>();
        private int level = 0;
        /// <summary>
        /// Starts before the first element, so Current is only valid after Next has returned true.
        /// </summary>
        private int currentIndex = -1;

        public AbstractIterator(IAbstract start)
        {
            if (start == null) throw new ArgumentNullException("start");
            abstractaToProcess.Add(start);
        }

        public int CountAbstractaProcessed { get { return abstractaProcessed.Count; } }
        public IAbstract Current { get { return abstractaToProcess[currentIndex]; } }
        public int Level { get { return level; } }
        /// <summary>
        /// Example: start A linked to B and C gives A (level 0), then B and C (level 1), then false
        /// once no unvisited neighbours remain.
        /// </summary>
        public bool Next()
        {
            if (abstractaToProcess.Count > 0)
            {
                ++currentIndex;
                if (currentIndex < abstractaToProcess.Count)
                {
                    abstractaProcessed.Add(abstractaToProcess[currentIndex]);
                    return true;
                }
                else
                {
                    // Level is incremented before the emptiness check, so the final false call
                    // also raises it by one.
                    ++level;
                    currentIndex = 0;
                    abstractaToProcess = GetAbstractsToProcessNext();
                    if (abstractaToProcess.Count > 0)
                    {
                        abstractaProcessed.Add(abstractaToProcess[currentIndex]);
                        return true;
                    }
                    else return false;
                }
            }
            else return false;
        }

        private List<IAbstract> GetAbstractsToProcessNext()
        {
            List<IAbstract> abstractaToProcessNext = new List<IAbstract>(2 * abstractaToProcess.Count);
            for (int abstractaToProcessIndex = 0; abstractaToProcessIndex < abstractaToProcess.Count; ++abstractaToProcessIndex)
            {
                IAbstract abstractToProcess = abstractaToProcess[abstractaToProcessIndex];
                for (int interactionIndex = 0; interactionIndex < abstractToProcess.CountInteractions; ++interactionIndex)
                {
                    IInteraction interaction = abstractToProcess.GetInteraction(interactionIndex);
                    IAbstract abstractAssociatedTo = interaction.GetAbstractAssociatedTo(abstractToProcess);
                    // Skips nodes returned earlier or already queued for this level, using
                    // Contains; this keeps cycles and shared neighbours from repeating.
                    if (!abstractaProcessed.Contains(abstractAssociatedTo)
                        && !abstractaToProcessNext.Contains(abstractAssociatedTo)) abstractaToProcessNext.Add(abstractAssociatedTo);
                }
            }
            return abstractaToProcessNext;
        }
    }
}
