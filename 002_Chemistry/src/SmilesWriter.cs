using System.Text;
using System.Diagnostics;

namespace Chemistry
{
	/// <summary>
	/// A SmilesWriter converts a chemical graph to a SMILES (Simplified Molecular Input Line Entry Specification) string.
	/// </summary>
	public class SmilesWriter
	{
        /// <summary>
        /// Per-atom ring state used by the writer. countOpenRings counts how many rings containing
        /// this atom are already open.
        /// </summary>
        internal class AtomInfo
		{
			internal Atom atom = null;
			internal int countRingBonds = 0;
			internal int countOpenRings = 0;
			internal int smilesIndex = -1;
			internal int processNo = 0;

			internal AtomInfo(Atom atom)
			{
				this.atom = atom;
				// CountRingBonds is read once here; CanOpenRing later compares it with the number
				// of open rings.
				countRingBonds = this.atom.CountRingBonds;
			}
		}

        internal class RingInfo
		{
			/// <summary>
			/// Static and shared by all writers, so two SmilesWriter instances cannot write in
			/// parallel. It is indexed by atom.Id-1 and holds null for hydrogen or non-ring atoms.
			/// </summary>
			internal static AtomInfo[] RingAtomInfos = null;

			private Ring ring = null;
			private Atom atomRingOpening = null;
			private Atom atomRingClosure = null;
			private bool ringClosed = false;
			private bool ringOpened = false;
			private bool ringClosing = false;
			private int ringAtomsProcessed = 0;
			private int ringClosureId = 0;

			internal RingInfo(Ring ring)
			{
				this.ring = ring;
			}

			internal Atom RingOpeningAtom
			{
				get{return atomRingOpening;}
			}

			// This method implements the fundamental premises of canonical SMILES output. (1) For any ring R of the molecule 
			// determine an atom from which the ring is opened. (2) This atom has to have an available ring valence. 
			// This is to ensure that when the ring is opened the next bond is written which connects to an atom that 
			// is in the ring. (3) The ring should be opened from an atom of which there are no more bonds to follow which
			// do not belong to the ring. Therefore, we restrict ring opening atoms to ring atoms which have ring bonds
			// only. If there is more than one atom with only ring bonds decide by the smallest valence. We accept this
			// rule to be a heuristics which produces aesthetically pleasing SMILES strings for chemists.
			internal bool CanOpenRing(Atom atom)
			{
				if (ringClosed) return false;
				else if (!ringOpened)
				{
					if (ring.IsRingAtom(atom))
					{
						// Requires at least two unused ring bonds, for example 3 ring bonds with 1
						// open ring gives 2. RingAtomInfos[atom.Id-1] must be non-null, which
						// holds for non-hydrogen ring atoms.
						return ((RingAtomInfos[atom.Id-1].countRingBonds - RingAtomInfos[atom.Id-1].countOpenRings) >= 2);
					}
					else return false;
				}
				else
					return false;
			}

			// This method closes the current open ring by changing 'ringClosing' to 'false' and setting
			// 'ringClosed' to 'true'. It will only be called after the method 'IsRingClosing' returned 'true'.
			internal void CloseRing()
			{
				ringClosed = true;
				ringClosing = false;
			}

			// Test if this ring is closing. That means the number of ring atoms that have been processed
			// equals the number of atoms in the ring.
			internal bool IsRingClosing
			{
				get{return ringClosing;}
			}

			internal bool IsRingClosed
			{
				get{return ringClosed;}
			}

			internal bool IsRingOpened
			{
				get{return ringOpened;}
			}

			internal int RingClosureId
			{
				get{return ringClosureId;}
			}

			// This method opens the current ring. The atom passed to the methods is treated as the ring
			// opening atom. It is recorded as such since we want to close the ring later with this atom.
			internal void OpenRing(Atom atom, int ringClosureID)
			{
				atomRingOpening = atom;
				ringClosureId = ringClosureID;
				ringOpened = true;
				// Atoms that are ring opening have to keep track of how many open valences
				// they have. We want to allow ring opening only for atoms that have more than
				// one available ring valences.
				for (var a = 0; a < ring.Size; a++)
					RingAtomInfos[ring.GetAtom(a).Id-1].countOpenRings++;
			}

			internal void Process(Atom atom)
			{
				if (!ringClosed)
				{
					if (ring.IsRingAtom(atom))
					{
						ringAtomsProcessed++;
						// The ring closes on the atom that completes the count of ring atoms
						// visited, which may differ from the atom that opened it.
						if (ringAtomsProcessed == ring.Size)
						{
							ringClosing = true;
							atomRingClosure = atom;
						}
					}
				}
			}
		}

		private StringBuilder smiles = new StringBuilder(100);
		private System.Collections.Generic.List<RingInfo> ringInfos = new System.Collections.Generic.List<RingInfo>(10);

		/// <summary>
		/// Digits 1 to 9 only; index a stands for digit a+1.
		/// </summary>
		private bool[] ringClosureIdUsed = new bool[9];

		private int ringAtomProcessNo = 0;
		private System.Collections.Generic.List<Atom> atomsProcessed = new System.Collections.Generic.List<Atom>(100);

		public SmilesWriter()
		{
		}

		/// <summary>
		/// Removes any information about a chemical graph.
		/// </summary>
		public void Reset()
		{
			smiles.Length = 0;
			ResetRingAtomInfos();
			ResetRingInfos();
			ResetRingClosureIds();
		}

		/// <summary>
		/// Writes the SMILES string for a molecule.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		/// <returns>The SMILES string.</returns>
		public string Write(Molecule molecule)
		{
			if (molecule == null) 
				throw new System.ArgumentNullException("molecule");

			Reset();

			if (molecule.CountAtoms > 0)
			{
				// Processed marks control the traversal, so they are cleared before writing and
				// again afterwards, leaving the molecule unmarked.
				molecule.MarkAtoms(AtomMarkers.Processed, false);
				CreateRingAtomInfos(molecule);
				CreateRingInfos(molecule);

				var atom = FindStartAtom(molecule);
				if (atom != null)
				{
					// Only atoms reachable from the start atom are written; other fragments are
					// left out.
					WriteNextAtom(atom);
				}

				molecule.MarkAtoms(AtomMarkers.Processed, false);
			}

			return smiles.ToString();
		}

		// Any chemical atom except for hydrogen is acceptable as a start atom.
		// NOTE: In this version we take the first one if found.
		private static Atom FindStartAtom(Molecule molecule)
		{
			Atom atom = null;

			for (var a = 0; a < molecule.CountAtoms; a++)
			{
				var a1 = molecule.GetAtom(a);
				if (a1.Element != PeriodicTable.Element.H)
				{
					atom = a1;
					break;
				}
			}

			return atom;
		}

        private void WriteNextAtom(Atom atom)
		{
			var is_ring = atom.HasMark(AtomMarkers.Ring);
			// An atom is written in lowercase only if it is marked as a ring atom and has at least
			// one aromatic bond.
			var is_aromatic = (is_ring && (atom.GetCountBonds(BondType.Aromatic) > 0));
			var is_ring_closing = false;
			var is_bracket_needed = true;
            // Check for the special case that the atom does not need to be enclosed in brackets. In this case
            // it has to be in the organic subset, its chirality has to be none and it must not be charged.
			if (SmilesRules.IsInOrganicSubset(atom.Element) && (atom.Chirality == Chirality.None) && (atom.FormalCharge == 0))
			{
				is_bracket_needed = false;
			}

			// Begin atom bracket
            if (is_bracket_needed) smiles.Append("[");
			smiles.Append(is_aromatic ? PeriodicTable.GetAtomicSymbol(atom.Element).ToLower() : PeriodicTable.GetAtomicSymbol(atom.Element));
			atom.Mark(AtomMarkers.Processed);

            // The following should implement the labeling process of the CANGEN algorithm after the 
            // CIPLABELING algorithm has assigned stereo labels to atoms. Case 2 and 3 though, are handled together.
            if (is_bracket_needed)
            {
                // Case 1: Atom with tetrahedral chirality or trigonal bipyramidal chirality or octahedral chirality.
                // Atoms with formal charge

                // Hydrogens bonded to the atom are written as a count inside the bracket.
                var count_h = atom.GetCountConnectedAtoms(PeriodicTable.Element.H);
                if (count_h > 0) smiles.Append(count_h > 1 ? "H" + count_h.ToString() : "H");

                // Handle charges
                var charge = atom.FormalCharge;
                if (charge != 0)
                {
                    var charge_sign = System.Math.Sign(charge);
                    smiles.Append((charge_sign < 0 ? '-' : '+'));
                    charge = System.Math.Abs(charge);
                    // The count is always written, so a charge of +1 gives "+1" and not just "+".
                    smiles.Append(charge.ToString());
                }

                // Handle chirality. NOTE: Keep in mind that here we have to mark the hydrogen atoms correctly,
                // that is if there is an implicit hydrogen atom bonded to the chiral center it has to be
                // marked.
                var chirality = atom.Chirality;
                if (chirality != Chirality.None)
                {
                    smiles.Append(chirality == Chirality.Clock ? "@@" : "@");
                    // A single unpaired shell electron is written as one H inside the bracket.
                    if ((atom.CountShellElectrons - atom.CountBondedElectrons) == 1)
                        smiles.Append("H");
                }
            }

			if (is_bracket_needed) smiles.Append("]");

			if (is_ring)
			{
				ringAtomProcessNo++;

				// NOTE: The method RingInfos.CanOpenRing(...), contains an initial check to see whether 
				// the ring is already closed.
				for (var a = 0; a < ringInfos.Count; a++)
				{
					var ring_info = ringInfos[a];
					// Check if there are more bonds left to be processed for this atom that would
					// allow opening the ring at this particular atom. To qualify for opening the ring
					// at least two ring bonds have to be available.
					if (ring_info.CanOpenRing(atom))
					{
						// The name is misleading: this flags that a ring was opened at this atom.
						// That reduces the branch count by one, because a ring bond continues the
						// chain.
						is_ring_closing = true;
						var ring_closure_id = GetRingClosureId();
						ring_info.OpenRing(atom, ring_closure_id);
						smiles.Append(ring_closure_id.ToString());
					}
					ring_info.Process(atom);
				}

				for (var a = 0; a < ringInfos.Count; a++)
				{
					var ring_info = ringInfos[a];
					if (ring_info.IsRingClosing)
					{
						ring_info.CloseRing();
						// Appends the closure id of the opening atom, so for a six-membered ring
						// the sixth processed atom writes the same digit. The digit is never freed
						// for reuse.
						smiles.Append(ring_info.RingClosureId);
					}
				}
			}

			// Both chemical graph traversal rules (1) and (2) have to be obeyed while 
			// traversing the bonds of the current atom. We are passing through a ring, hence the
			// the ordering has to take care of that. First remember the bonds that have to be
			// processed for the current atom.
			var bonds = new System.Collections.Generic.List<Bond>(4);
			GetBondsToProcess(atom, bonds);

			// Every remaining bond except the last one is written as a parenthesised branch. For 3
			// bonds and no ring opening, 2 branches are written and the third bond continues the
			// chain.
			var no_of_branches = is_ring_closing ? bonds.Count-2 : bonds.Count-1;
			for (var a = 0; a < bonds.Count; a++)
			{
				var bond = bonds[a];
				var atom_next = bond.GetAtomConnectedTo(atom);

                // If the next atom in the graph traversal has not been processed, yet
                if (!atom_next.HasMark(AtomMarkers.Processed))
				{
					// Go ahead if not all branches have been processed yet.
					if (no_of_branches > 0)
					{
						smiles.Append("(");

						if (bond.BondType == BondType.Double) smiles.Append("=");
						if (bond.BondType == BondType.Triple) smiles.Append("#");

						WriteNextAtom(atom_next);

						smiles.Append(")");

						no_of_branches--;
					}
					else
					{
						if (bond.BondType == BondType.Double) smiles.Append("=");
						if (bond.BondType == BondType.Triple) smiles.Append("#");

						WriteNextAtom(atom_next);
					}
				}
			}
		}

		/// <summary>
		/// Orders the bonds: non-ring neighbours first, then ring bonds with non-single ring bonds
		/// ahead of single ones. Hydrogen and already processed neighbours are left out. The return
		/// value is always 0.
		/// </summary>
		private static int GetBondsToProcess(Atom atom, System.Collections.Generic.List<Bond> bonds)
		{
			var ring_bonds = new System.Collections.Generic.List<Bond>(4);

			for (var a = 0; a < atom.CountBonds; a++)
			{
				var bond = atom.GetBond(a);
				var atom_next = bond.GetAtomConnectedTo(atom);

				// Traverse the molecular graph in SMILES obtaining rules so to 
				// obtain a canonical SMILES string.
				// (1) Do not write explicit hydrogen atoms. We ignore any atom that does not have an
				// element symbol because an atom which is not in the organic subset or has no chirality
				// or formal charge assigned to it will not only display its element symbol but also
				// will be enclosed in brackets.
				if (atom_next.Element != PeriodicTable.Element.H)
				{
					if (!atom_next.HasMark(AtomMarkers.Processed))
					{
						// Check for ring bonds.
						if (atom_next.HasMark(AtomMarkers.Ring))
						{
							// If the ring bond is a single bond we need to process it last because this has
							// implications for atom chirality. NOTE: The specification also states that the
							// opening bond of a ring should be the bond second in SMILES. However, we come
							// up with a different approach. Now the bond second in SMILES is the single
							// ring bond. NOTE: Only in the case a double bond is the first ring bond we
							// deviate from the SMILES specification. Therefore, we place the single bond last
							// and the double ring bond second.
							if (bond.BondType == BondType.Single)
								ring_bonds.Add(bond);
							else
								ring_bonds.Insert(0, bond);
						}
						else
							bonds.Add(bond);
					}
				}
			}

			bonds.AddRange(ring_bonds);
			return 0;
		}

		// Create a ring atom info wrapper for each atom that belongs to a ring. This wrapper will record
		// information needed during the SMILES writing process.
		private static void CreateRingAtomInfos(Molecule molecule)
		{
			RingInfo.RingAtomInfos = new AtomInfo[molecule.CountAtoms];

            for (var a = 0; a < molecule.CountAtoms; a++ )
            {
                var atom = molecule.GetAtom(a);

				// Atom ids must equal index+1, because every array access uses Id-1.
				System.Diagnostics.Debug.Assert(atom.Id == a+1, "SmilesWriter.CreateRingAtomInfos: atom numbering is not index based");

                if ((atom.Element != PeriodicTable.Element.H) && atom.HasMark(AtomMarkers.Ring))
                    RingInfo.RingAtomInfos[atom.Id-1] = new AtomInfo(atom);
				else
					RingInfo.RingAtomInfos[atom.Id-1] = null;
            }
		}

		// For each ring in the molecule that the molecule basis provides create a RingInfo. This information
		// will be processed during the SMILES writing process in a queue (FIFO).
		private void CreateRingInfos(Molecule molecule)
		{
			// NOTE: Which molecule basis we choose makes a difference in which ring closure numbers we need
			// to use. Apparently, we get good results with the one that is produced by the ordinary method.
			// Also, the chosen molecule basis does not need to be symmetrized.
			var build_basis_inverse = false;

			if (build_basis_inverse)
			{
				for (var a = molecule.CountRings-1; a >= 0; a--)
				{
					var ring = molecule.GetRing(a);
					var ring_info = new RingInfo(ring);
					ringInfos.Add(ring_info);
				}
			}
			else
			{
				for (var a = 0; a < molecule.CountRings; a++)
				{
					var ring = molecule.GetRing(a);
					var ring_info = new RingInfo(ring);
					ringInfos.Add(ring_info);
				}
			}
		}

		// Clears any information about ring atoms of a molecule so that another SMILES string can be
		// written for another molecule.
		private void ResetRingAtomInfos()
		{
			RingInfo.RingAtomInfos = null;
			ringAtomProcessNo = 0;
		}

		private void ResetRingInfos()
		{
			ringInfos.Clear();
		}

		private int GetRingClosureId()
		{
			for (var a = 0; a < ringClosureIdUsed.Length; a++)
			{
				if (!ringClosureIdUsed[a])
				{
					ringClosureIdUsed[a] = true;
					// Returns the lowest free digit from 1 to 9, or 0 when all nine are in use.
					return a+1;
				}
			}

			// Signals that no ring closure ID is available.
			return 0;
		}

		private void ResetRingClosureIds()
		{
			for (var a = 0; a < ringClosureIdUsed.Length; a++)
				ringClosureIdUsed[a] = false;
		}

		private void RestoreRingClosureId(int id)
		{
			ringClosureIdUsed[id-1] = false;
		}

		// Search for already processed atoms which this atom is connected to before closing a ring.
		// NOTE: The ring closing atom has already been added to the list of processed atoms at this
		// point.
		// NOTE: Even though the biggest expected number of ring openings corresponds to the number
		// of rings as four bonds are assumed per atom there may be more bonds connected to a single
		// atom than four. Therefore, this method works defensive.
		private int CheckForRingClosure(Atom atom, Atom prevAtom, Atom[] ringOpenAtoms)
		{
			var ring_opening_no = 0;

			for (var a = 0; a < atomsProcessed.Count; a++)
			{
				var atom_processed = atomsProcessed[a];
				if (atom_processed != prevAtom)
				{
					if (atom.IsConnectedTo(atom_processed))
					{
						ringOpenAtoms[ring_opening_no++] = atom_processed;
					}
				}
			}

			return ring_opening_no;
		}
	}
}
