using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Chemistry.Chemesis
{
  /// <summary>
  /// Iterates over a molecular graph beginning with a start atom.
  /// The molecular graph may have rings, but no other information.
  /// </summary>
	public class AtomIterator
	{
		private List<Atom> atomsToProcess = new List<Atom>();
		private List<Atom> atomsProcessed = new List<Atom>();
		private int level = 0;				// The level of the current atoms regarding the start atom
		private int currentIndex = -1;		// Position of currently processed atom in atomsToProcess
		
		public AtomIterator(Atom start) {
			if(start == null) throw new ArgumentNullException("start");
			atomsToProcess.Add(start);
		}
		
		public Atom Current {
			// Valid only after Next has returned true; before the first call the index is -1 and
			// throws.
			get { return atomsToProcess[currentIndex]; }
		}
		
		public int Level {
			get { return level; }
		}

		public bool Next() {
			if(atomsToProcess.Count > 0) {
				currentIndex++;
				if(currentIndex < atomsToProcess.Count) {
					atomsProcessed.Add(atomsToProcess[currentIndex]);
					return true;
				}
				else {
					level++;
					currentIndex = 0;
					// The next level is built only from atoms of the finished level; an empty list
					// ends the walk and later calls keep returning false.
					atomsToProcess = GetAtomsToProcessNext();
					if(atomsToProcess.Count > 0) {
						atomsProcessed.Add(atomsToProcess[currentIndex]);
						return true;
					}
					else
						return false;
				}
			}
			else
				return false;
		}
		
		private List<Atom> GetAtomsToProcessNext() {
			List<Atom> nextAtoms = new List<Atom>(2 * atomsToProcess.Count);
			for(int i = 0; i < atomsToProcess.Count; i++) {
				Atom atom = atomsToProcess[i];
				Bond[] bonds = atom.GetBonds();
				foreach(Bond bond in bonds) {
					Atom atomConnected = bond.GetAtomConnectedTo(atom);
					// An atom counts as visited once handed out by Next, so an atom reached by two
					// paths is queued only at its first, shortest level.
					if(!atomsProcessed.Contains(atomConnected)) {
						if(!nextAtoms.Contains(atomConnected)) nextAtoms.Add(atomConnected);
					}
				}
			}
			return nextAtoms;
		}
		
		public static bool IsRingBond(Atom atomA, Atom atomB, int ringSize) {
			bool isBond = false;
			AtomIterator iterator = new AtomIterator(atomA);
			iterator.atomsProcessed.Add(atomB);
			Debug.WriteLine("AtomIterator: Iteration started!");
			while(iterator.Next()) {
				Debug.WriteLine("Next Atom: " + iterator.Current.ToString());
				// atomB is kept out of the walk, so the direct bond is never followed; the longer
				// path closes when an atom at level ringSize - 2 is bonded to atomB.
				if(iterator.Level > 0 && iterator.Level == ringSize - 2 && iterator.Current.IsConnectedTo(atomB)) {
					isBond = atomA.IsConnectedTo(atomB);
					break;
				}
			}
			Debug.WriteLine("AtomIterator: Iteration terminated!");
			return isBond;
		}
	}
}
