using System.Collections.Generic;
using System.IO;

namespace Chemistry
{
    /// <summary>
    /// A collection of topological torsions.
    /// </summary>
    internal class TopologicalTorsionStore
    {
        // helper
        private TopologicalTorsion trialToto = null;

        // all topological torsions
        private List<TopologicalTorsion> totos = new List<TopologicalTorsion>(200);

        // for fast access using the torsion's hash index
        private Dictionary<int, TopologicalTorsion> totoHashTable = new Dictionary<int, TopologicalTorsion>(200);

        /// <summary>
        /// Constructor.
        /// </summary>
        internal TopologicalTorsionStore()
        {
        }

        /// <summary>
        /// Get the i-th topological torsion.
        /// </summary>
        internal TopologicalTorsion this[int index]
        {
            get
            {
                return totos[index];
            }
        }

        /// <summary>
        /// The number of topological torsions in this store.
        /// </summary>
        internal int Count
        {
            get { return totos.Count; }
        }

        /// <summary>
        /// The sum of all multiplicities of all the topological torsions in this store.
        /// </summary>
        internal int SumMultiplicities
        {
            get
            {
                // This is recomputed on every call, in O(Count).
                int sum = 0;

                for (int i = 0; i < totos.Count; i++)
                    sum += totos[i].Multiplicity;

                return sum;
            }
        }

        /// <summary>
        /// The list and hash table must stay in step. Dictionary.Add throws if a torsion with the
        /// same HashIndex is already present, which includes a duplicate read by Load.
        /// </summary>
        private void Add(TopologicalTorsion toto)
        {
            totos.Add(toto);
            totoHashTable.Add(toto.HashIndex, toto);
        }

        /// <summary>
        /// Create a new topological torsion made by the specified atoms and add it to this collection.
        /// </summary>
        internal void Add(Atom atomA, Atom atomB, Atom atomC, Atom atomD)
        {
            // The trial torsion is reused across calls while it matches an existing entry, so a
            // fresh one is only allocated after the previous one has been stored.
            if (trialToto == null)
                trialToto = new TopologicalTorsion();

            trialToto.Calculate(atomA, atomB, atomC, atomD);

            // Find looks up both hash orientations, so a reversed atom order finds the same entry.
            TopologicalTorsion foundToto = Find(trialToto);

            if (foundToto != null) // found similar toto, just increment the multiplicity
            {
                foundToto.Multiplicity++;
            }
            else // create new toto and store it
            {
                trialToto.Multiplicity = 1;
                Add(trialToto);
                // The stored instance now belongs to the store. Dropping the reference stops the
                // next Calculate from overwriting it.
                trialToto = null;
            }
        }

        /// <summary>
        /// Clears this collection.
        /// </summary>
        internal void Clear()
        {
            totos.Clear();
            totoHashTable.Clear();
        }

        /// <summary>
        /// Find the specified topological torsion. If found, return the found torsion
        /// otherwise return null.
        /// </summary>
        private TopologicalTorsion Find(TopologicalTorsion toto)
        {
            TopologicalTorsion foundToto = null;

            // since only one of the reverse topological torsions is a proper one we need to try both hash indexes
            if (!totoHashTable.TryGetValue(toto.HashIndex, out foundToto))
                totoHashTable.TryGetValue(toto.HashIndexReverse, out foundToto);

            return foundToto;
        }

        /// <summary>
        /// Load the topological torsions from the specified stream.
        /// </summary>
        public void Load(BinaryReader stream)
        {
            // Any earlier content is discarded before reading.
            Clear();

            // The format is an Int32 count followed by that many torsion records, matching Save.
            int totosCount = stream.ReadInt32();

            for (int i = 0; i < totosCount; i++)
            {
                TopologicalTorsion toto = new TopologicalTorsion();
                toto.Load(stream);
                Add(toto);
            }
        }

        /// <summary>
        /// Save the topological torsions to the specified stream.
        /// </summary>
        public void Save(BinaryWriter stream)
        {
            int totosCount = totos.Count;
            stream.Write(totosCount);

            for (int i = 0; i < totosCount; i++)
                totos[i].Save(stream);
        }
    }
}
