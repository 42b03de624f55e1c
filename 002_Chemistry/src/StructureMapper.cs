/*
 * Finds embeddings of a query molecule into a trial molecule by growing an atom-to-atom mapping
 * outward from a start pair, depth first along bonds. The public Map picks the start atoms and
 * runs the recursive private Map once per candidate trial atom, each time with a fresh
 * StructureMapping. It keeps each result that covers every query atom in structureMappings. At
 * each atom the recursion tries orderings of the trial atom's bonds from CreateBondPermutations,
 * pairing query bond i with the i-th trial bond and testing each pair with AtomMatch and
 * BondMatch. The strict flags are read during the search, so they must be set before Map runs.
 */
#region Using directives
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Base;
using static Chemistry.PeriodicTable;
#endregion
namespace Chemistry
{
	#region StructureMapper
	/// <summary>
	/// Performs a atom and bond mapping using recursive local structure matching algorithm.
	/// </summary>
	public class StructureMapper
	{
		#region Fields
		/// <summary>
		/// Applies only to neighbour atoms reached through bonds; the start pair is always compared
		/// with strict set to false.
		/// </summary>
		private bool strictAtomMatch = false;
		/// <summary>
		/// When true, bond types must be equal; when false, a single query bond accepts any trial
		/// bond type.
		/// </summary>
		private bool strictBondTypeMatch = true;
		/// <summary>
		/// Never set, so Map always collects every mapping from every trial start
		/// atom.
		/// </summary>
		private bool terminateOnFirstMapping = false;
		/// <summary>
		/// Results of the latest public Map call; the list is cleared at the start of every call,
		/// and each stored entry holds one pair per query atom.
		/// </summary>
		private List<StructureMapping> structureMappings = new List<StructureMapping>();
		#endregion

		#region Instance constructors
		public StructureMapper()
		{
		}
		#endregion

		#region Instance properties
		public bool StrictAtomMatch
		{
			get { return this.strictAtomMatch; }
			set { this.strictAtomMatch = value; }
		}
		public bool StrictBondTypeMatch
		{
			get { return this.strictBondTypeMatch; }
			set { this.strictBondTypeMatch = value; }
		}
		/// <summary>
		/// Returns the internal list itself, so a later Map call clears and refills the list a
		/// caller already holds.
		/// </summary>
		public IList<StructureMapping> StructureMappings
		{
			get { return this.structureMappings; }
		}
		#endregion

		#region Instance methods
		#region Private methods
		/// <summary>
		/// The element test comes first: strict needs equal elements, while non-strict also lets a
		/// query atom of Element.Any match any element. After that, only the first marker found on
		/// the query atom, checked in the order shown, decides the result; with no marker the
		/// element test alone decides. For example, a query atom marked LonePair matches only a
		/// nitrogen with exactly two bonds.
		/// </summary>
		private static bool AtomMatch(Atom queryAtom, Atom trialAtom, bool strict)
		{
			if (strict == true)
			{
				if (queryAtom.Element != trialAtom.Element) return false;
			}
			else
			{
				if ((queryAtom.Element != Element.Any) && (queryAtom.Element != trialAtom.Element)) return false;
			}

			if (queryAtom.HasMark(AtomMarkers.NonHydrogen) == true) return trialAtom.IsNonHydrogen;
			else if (queryAtom.HasMark(AtomMarkers.Halogen) == true) return trialAtom.IsHalogen;
			else if (queryAtom.HasMark(AtomMarkers.Hetero) == true) return trialAtom.IsHetero;
			else if (queryAtom.HasMark(AtomMarkers.ElectronWithdrawing) == true) return trialAtom.IsElectronWithdrawing;
			else if (queryAtom.HasMark(AtomMarkers.LonePair) == true)
			{
				if (trialAtom.Element == Element.N) return (trialAtom.CountBonds == 2);
				return false;
			}
			else return true;
		}
		/// <summary>
		/// Strict requires equal bond types. Non-strict treats a single query bond as a wildcard,
		/// while any other query type still needs an equal trial type, so a double query bond
		/// against a single trial bond fails either way.
		/// </summary>
		private static bool BondMatch(Bond queryBond, Bond trialBond, bool strict)
		{
			if (strict == true)
			{
				if (queryBond.BondType != trialBond.BondType) return false;
			}
			else
			{
				if ((queryBond.BondType != BondType.Single) && (queryBond.BondType != trialBond.BondType)) return false;
			}
			return true;
		}
		/// <summary>
		/// Strict requires equal bond counts; non-strict only requires the trial atom to have at
		/// least as many bonds as the query atom.
		/// </summary>
		private static bool BondCountMatch(Atom queryAtom, Atom trialAtom, bool strict)
		{
			if (strict == true)
			{
				if (queryAtom.CountBonds != trialAtom.CountBonds) return false;
			}
			else
			{
				if (queryAtom.CountBonds > trialAtom.CountBonds) return false;
			}
			return true;
		}
		/// <summary>
		/// Lists every ordering of the atom's bonds exactly once: 1, 2, 6 or 24 arrays for one to
		/// four bonds. An atom with no bonds yields an empty list, and more than four bonds throws
		/// NotImplementedException.
		/// </summary>
		private static IList<Bond[]> CreateBondPermutations(Atom atom)
		{
			IList<Bond[]> permutations = new List<Bond[]>();
			int countBonds = atom.CountBonds;
			if (countBonds > 0)
			{
				switch (countBonds)
				{
					case 1:
						permutations.Add(new Bond[1] { atom.GetBond(0) });
						break;
					case 2:
						permutations.Add(new Bond[2] { atom.GetBond(0), atom.GetBond(1) });
						permutations.Add(new Bond[2] { atom.GetBond(1), atom.GetBond(0) });
						break;
					case 3:
						permutations.Add(new Bond[3] { atom.GetBond(0), atom.GetBond(1), atom.GetBond(2) });
						permutations.Add(new Bond[3] { atom.GetBond(0), atom.GetBond(2), atom.GetBond(1) });
						permutations.Add(new Bond[3] { atom.GetBond(1), atom.GetBond(0), atom.GetBond(2) });
						permutations.Add(new Bond[3] { atom.GetBond(1), atom.GetBond(2), atom.GetBond(0) });
						permutations.Add(new Bond[3] { atom.GetBond(2), atom.GetBond(0), atom.GetBond(1) });
						permutations.Add(new Bond[3] { atom.GetBond(2), atom.GetBond(1), atom.GetBond(0) });
						break;
					case 4:
						permutations.Add(new Bond[4] { atom.GetBond(0), atom.GetBond(1), atom.GetBond(2), atom.GetBond(3) });
						permutations.Add(new Bond[4] { atom.GetBond(0), atom.GetBond(1), atom.GetBond(3), atom.GetBond(2) });
						permutations.Add(new Bond[4] { atom.GetBond(0), atom.GetBond(2), atom.GetBond(1), atom.GetBond(3) });
						permutations.Add(new Bond[4] { atom.GetBond(0), atom.GetBond(2), atom.GetBond(3), atom.GetBond(1) });
						permutations.Add(new Bond[4] { atom.GetBond(0), atom.GetBond(3), atom.GetBond(1), atom.GetBond(2) });
						permutations.Add(new Bond[4] { atom.GetBond(0), atom.GetBond(3), atom.GetBond(2), atom.GetBond(1) });
						permutations.Add(new Bond[4] { atom.GetBond(1), atom.GetBond(0), atom.GetBond(2), atom.GetBond(3) });
						permutations.Add(new Bond[4] { atom.GetBond(1), atom.GetBond(0), atom.GetBond(3), atom.GetBond(2) });
						permutations.Add(new Bond[4] { atom.GetBond(1), atom.GetBond(2), atom.GetBond(0), atom.GetBond(3) });
						permutations.Add(new Bond[4] { atom.GetBond(1), atom.GetBond(2), atom.GetBond(3), atom.GetBond(0) });
						permutations.Add(new Bond[4] { atom.GetBond(1), atom.GetBond(3), atom.GetBond(0), atom.GetBond(2) });
						permutations.Add(new Bond[4] { atom.GetBond(1), atom.GetBond(3), atom.GetBond(2), atom.GetBond(0) });
						permutations.Add(new Bond[4] { atom.GetBond(2), atom.GetBond(0), atom.GetBond(1), atom.GetBond(3) });
						permutations.Add(new Bond[4] { atom.GetBond(2), atom.GetBond(0), atom.GetBond(3), atom.GetBond(1) });
						permutations.Add(new Bond[4] { atom.GetBond(2), atom.GetBond(1), atom.GetBond(0), atom.GetBond(3) });
						permutations.Add(new Bond[4] { atom.GetBond(2), atom.GetBond(1), atom.GetBond(3), atom.GetBond(0) });
						permutations.Add(new Bond[4] { atom.GetBond(2), atom.GetBond(3), atom.GetBond(1), atom.GetBond(0) });
						permutations.Add(new Bond[4] { atom.GetBond(2), atom.GetBond(3), atom.GetBond(0), atom.GetBond(1) });
						permutations.Add(new Bond[4] { atom.GetBond(3), atom.GetBond(0), atom.GetBond(2), atom.GetBond(1) });
						permutations.Add(new Bond[4] { atom.GetBond(3), atom.GetBond(0), atom.GetBond(1), atom.GetBond(2) });
						permutations.Add(new Bond[4] { atom.GetBond(3), atom.GetBond(1), atom.GetBond(2), atom.GetBond(0) });
						permutations.Add(new Bond[4] { atom.GetBond(3), atom.GetBond(1), atom.GetBond(0), atom.GetBond(2) });
						permutations.Add(new Bond[4] { atom.GetBond(3), atom.GetBond(2), atom.GetBond(0), atom.GetBond(1) });
						permutations.Add(new Bond[4] { atom.GetBond(3), atom.GetBond(2), atom.GetBond(1), atom.GetBond(0) });
						break;
					default:
						throw new NotImplementedException("StructureMapper.CreateBondPermutations: Cannot provide permutations for the specified number of bonds N = " + countBonds.ToString());
				}
			}
			return permutations;
		}
		#endregion
		/// <summary>
		/// Maps single or all substructures of the trial structure to the query structure, if possible.
		/// </summary>
		/// <param name="queryAtomStart">The mapping based on a specific query atom or null to map on arbitrary query atom</param>
		/// <param name="trialAtomStart">The mapping onto a specific trial atom or null to map onto all possible trial atoms</param>
		public bool Map(Molecule queryStructure, Molecule trialStructure, Atom queryAtomStart, Atom trialAtomStart)
		{
			// Both molecules are required; either start atom may be null.
			if (queryStructure == null) throw new ArgumentNullException("queryStructure");
			if (trialStructure == null) throw new ArgumentNullException("trialStructure");

			// Results from an earlier call are dropped here, even when this call finds nothing or
			// throws.
			this.structureMappings.Clear();
			if (queryAtomStart != null)
			{
				if (queryStructure.Contains(queryAtomStart) == false) throw new ArgumentException("The specified atom is not part of the query structure", "queryAtomStart");
			}
			else
			{
				// Without a given query start, the first query atom is used, and the search then
				// varies only the trial start.
				queryAtomStart = queryStructure.GetAtom(0);
			}
			if (trialAtomStart != null)
			{
				if (trialStructure.Contains(trialAtomStart) == false) throw new ArgumentException("The specified atom is not part of the trial structure", "trialAtomStart");
				StructureMapping structureMappingTemp = new StructureMapping();
				// A single attempt anchored at the given trial atom; the recursion fills the fresh
				// mapping object passed in.
				if (this.Map(queryAtomStart, trialAtomStart, null, null, structureMappingTemp) == true)
				{
					// A successful search must have paired every query atom, and a shorter mapping
					// raises OperationFailedException instead of being skipped.
					if (structureMappingTemp.CountAtomPairs != queryStructure.CountAtoms) throw new OperationFailedException("Invalid atom mapping starting at query atom: " + queryAtomStart.ToString(), "StructureMapper.Map");
					this.structureMappings.Add(structureMappingTemp);
				}
				else
				{
					Debug.Assert(structureMappingTemp.CountAtomPairs == 0, "On failure the structure mapping must be empty!");
				}
			}
			else
			{
				// Every trial atom is tried as the partner of the query start, so a symmetric
				// match is recorded once per start that works. For example, a two-carbon query on
				// a two-carbon trial succeeds from both trial atoms and gives two mappings.
				for (int i = 0; i < trialStructure.CountAtoms; i++)
				{
					trialAtomStart = trialStructure.GetAtom(i);
					StructureMapping structureMappingTemp = new StructureMapping();
					if (this.Map(queryAtomStart, trialAtomStart, null, null, structureMappingTemp) == true)
					{
						if (structureMappingTemp.CountAtomPairs != queryStructure.CountAtoms) throw new OperationFailedException("Invalid atom mapping starting at query atom: " + queryAtomStart.ToString(), "StructureMapper.Map");
						this.structureMappings.Add(structureMappingTemp);
						if (this.terminateOnFirstMapping == true)
						{
							break;
						}
					}
					else
					{
						Debug.Assert(structureMappingTemp.CountAtomPairs == 0, "On failure the structure mapping must be empty!");
					}
				}
			}
			// True when at least one mapping was stored.
			return (this.structureMappings.Count > 0);
		}
		/// <summary>
		/// Extends structureMapping from the pair (queryAtom, trialAtom); on nested calls that pair
		/// is already in the mapping, and on the first call it is added here. The previous atoms
		/// name the pair the recursion came from, and both being null marks the first call.
		/// </summary>
		private bool Map(Atom queryAtom, Atom trialAtom, Atom queryAtomPrevious, Atom trialAtomPrevious, StructureMapping structureMapping)
		{
			bool mappingSuccessFlag = false;
			bool firstCall = (queryAtomPrevious == null) && (trialAtomPrevious == null);
			#region First Call Start, Atom Match
			if (firstCall == true)
			{
				Debug.Assert(structureMapping.CountAtomPairs == 0, "On first call of StructureMapper.Map() the structure mapping must be empty!");
				// Empties the mapping in release builds too, where the assertion above does not
				// run.
				structureMapping.Clear();
				#region Return false if atom no mapping for start
				// Handling AtomMatch is important!!! Otherwise, a mapping of atom O to F atom is possible!
				if (StructureMapper.AtomMatch(queryAtom, trialAtom, false) == false) return false;
				#endregion
				#region Atom.CountBonds == 0 - Trivial Solutions
				// A query atom without bonds is mapped as soon as its element matches, whatever
				// the trial atom's bond count. A bonded query atom cannot map onto an isolated
				// trial atom.
				if ((queryAtom.CountBonds == 0) && (trialAtom.CountBonds == 0))
				{
					structureMapping.Add(queryAtom, trialAtom);
					return true;
				}
				else if ((queryAtom.CountBonds == 0) && (trialAtom.CountBonds > 0))
				{
					structureMapping.Add(queryAtom, trialAtom);
					return true;
				}
				else if ((queryAtom.CountBonds > 0) && (trialAtom.CountBonds == 0))
				{
					return false;
				}
				#endregion
			}
			#endregion
			#region Atom.CountBonds > 0 - Less Trivial Solutions
			// A mapping is impossible if the number of bonds of the query atom is greater than the
			// the number of bonds of the trial atom.
			if (queryAtom.CountBonds > trialAtom.CountBonds) return false;
			// Trying each bond order pairs the fixed order of query bonds against the trial bonds
			// in every arrangement, and only the first queryAtom.CountBonds entries of each array
			// are used. For a query atom with two bonds on a trial atom with three, the six orders
			// give the six ordered choices of two trial bonds. The bond-count guard above keeps
			// bonds[i] in range.
			IList<Bond[]> bondPermutations = StructureMapper.CreateBondPermutations(trialAtom);
			foreach (Bond[] bonds in bondPermutations)
			{
				if (firstCall == true)
				{
					// On the first call each bond order restarts from just the start pair, so
					// pairs from a failed order do not carry into the next; nested calls do not
					// reset.
					structureMapping.Clear();
					structureMapping.Add(queryAtom, trialAtom);
				}
				bool mappingSuccess = true;
				for (int i = 0; i < queryAtom.CountBonds; i++)
				{
					Bond queryBond = queryAtom.GetBond(i);
					Atom queryAtomChild = queryBond.GetAtomConnectedTo(queryAtom);
					Bond trialBond = bonds[i];
					Atom trialAtomChild = trialBond.GetAtomConnectedTo(trialAtom);
					// Skips the bond leading back to the atom the recursion came from, since that
					// pair is already mapped; the trial bond in the same slot is then not
					// examined.
					if (queryAtomChild != queryAtomPrevious)
					{
						bool atomCompare = StructureMapper.AtomMatch(queryAtomChild, trialAtomChild, this.StrictAtomMatch);
						bool bondCompare = StructureMapper.BondMatch(queryBond, trialBond, this.strictBondTypeMatch);
						if ((atomCompare == true) && (bondCompare == true))
						{
							// An unmapped query neighbour needs an unmapped trial neighbour. An
							// already mapped one, reached again through a ring, must already point
							// at this trial neighbour.
							bool queryAtomMapped = structureMapping.ContainsAtomA(queryAtomChild);
							if (queryAtomMapped == false)
							{
								bool trialAtomMapped = structureMapping.ContainsAtomB(trialAtomChild);
								if (trialAtomMapped == false)
								{
									structureMapping.Add(queryAtomChild, trialAtomChild);
									// Only neighbours with further bonds are descended into; a
									// neighbour with one bond is finished once it is paired.
									if (queryAtomChild.CountBonds > 1)
									{
										if (this.Map(queryAtomChild, trialAtomChild, queryAtom, trialAtom, structureMapping) == false)
										{
											// Undoes the child pair and abandons this bond order
											// so that the next one can be tried.
											structureMapping.RemoveAtomA(queryAtomChild);
											mappingSuccess = false;
											break;
										}
									}
								}
								else
								{
									// The trial neighbour already belongs to another query atom,
									// so this order would break the one-to-one pairing.
									mappingSuccess = false;
									break;
								}
							}
							else
							{
								Atom mappedAtom = structureMapping.GetAtomB(queryAtomChild);
								if (mappedAtom != trialAtomChild)
								{
									mappingSuccess = false;
									break;
								}
							}
						}
						else
						{
							mappingSuccess = false;
							break;
						}
					}
				}
				// The first bond order that works is kept, and later orders are not tried.
				if (mappingSuccess == true)
				{
					mappingSuccessFlag = true;
					break;
				}
			}
			// A failed first call leaves an empty mapping, which the public Map asserts.
			if (firstCall == true) { if (mappingSuccessFlag == false) structureMapping.Clear(); }
			#endregion
			return mappingSuccessFlag;
		}
		/// <summary>
		/// Formats a pair as [query,trial] using each object's ToString.
		/// </summary>
		private static string MappingToString(Atom queryAtom, Atom trialAtom)
		{
			return "[" + queryAtom.ToString() + "," + trialAtom.ToString() + "]";
		}
		private static string MappingToString(Bond queryBond, Bond trialBond)
		{
			return "[" + queryBond.ToString() + "," + trialBond.ToString() + "]";
		}
		#endregion
	}
	#endregion
}
