using System;
using System.Collections.Generic;

namespace Chemistry.Chemesis {
  /// <summary>
  /// Iterates over a molecular graph beginning with a start atom and ignoring certain atoms.
  /// The molecular graph may have rings, but no other information.
  /// </summary>
	public class AtomIteratorExclusive {
		private List<Atom> atomsToProcess = new List<Atom>();
		private List<Atom> atomsProcessed = new List<Atom>();
		private List<Atom> atomsToIgnore = new List<Atom>();
		private int level = 0; 				// The level of the current atoms regarding the start atom
		private int currentIndex = -1;		// Position of currently processed atom in atomsToProcess
		
		public AtomIteratorExclusive(Atom start, Atom[] atomsToIgnore) {
			if(start == null) throw new ArgumentNullException("start");
			if(atomsToIgnore == null) throw new ArgumentNullException("atomsToIgnore");
			// The start atom is queued even if it is in atomsToIgnore; the ignore list only
			// filters neighbours.
			atomsToProcess.Add(start);
			this.atomsToIgnore.AddRange(atomsToIgnore);
		}
		
		public Atom Current {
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
					// Ignored atoms are never queued, so paths through them are cut and atoms
					// beyond them appear at a later level or not at all.
					if(!atomsToIgnore.Contains(atomConnected)) {
						// Checked against processed and already-queued atoms so each atom is
						// handed out once, at its shortest distance avoiding ignored atoms.
						if(!atomsProcessed.Contains(atomConnected) && !nextAtoms.Contains(atomConnected)) nextAtoms.Add(atomConnected);
					}
				}
			}
			return nextAtoms;
		}		
	}
}
