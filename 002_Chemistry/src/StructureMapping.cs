/*
 * Holds a one-to-one pairing between atoms of structure A and atoms of structure B. The pairs are
 * stored in two dictionaries that Add, Clear and the Remove methods update together, so lookups
 * work in both directions. StructureMapper fills it as it walks the query and trial molecules and
 * drops pairs with RemoveAtomA when a branch fails.
 */
#region Using directives
using System;
using System.Text;
using System.Collections.Generic;
using Base;
#endregion
namespace Chemistry
{
	#region StructureMapping
	public class StructureMapping
	{
		#region Fields
		/// <summary>
		/// Forward map from A to B; atomMapBA is its inverse, and CountAtomPairs reads this one.
		/// </summary>
		private Dictionary<Atom,Atom> atomMapAB = new Dictionary<Atom, Atom>();
		private Dictionary<Atom,Atom> atomMapBA = new Dictionary<Atom, Atom>();
		#endregion

		#region Instance constructors
		public StructureMapping()
		{
		}
		#endregion
		
		#region Instance properties
		public int CountAtomPairs
		{
			get { return this.atomMapAB.Count; }
		}
		#endregion

		#region Instance methods
		/// <summary>
		/// Rejects nulls and any atom already paired on its side before adding to either
		/// dictionary, so both adds succeed together and the two maps stay inverse.
		/// </summary>
		public void Add(Atom atomA, Atom atomB)
		{
			if (atomA == null) throw new ArgumentNullException("atomA");
			if (atomB == null) throw new ArgumentNullException("atomB");
			if (this.atomMapAB.ContainsKey(atomA) == true) throw new ArgumentException("The specified atom A was already mapped: " + atomA.ToString(), "atomA");
			if (this.atomMapBA.ContainsKey(atomB) == true) throw new ArgumentException("The specified atom B was already mapped: " + atomB.ToString(), "atomB");
			this.atomMapAB.Add(atomA,atomB);
			this.atomMapBA.Add(atomB,atomA);
		}
		public void Clear()
		{
			this.atomMapAB.Clear();
			this.atomMapBA.Clear();
		}
		public bool ContainsAtomA(Atom atomA)
		{
			return atomMapAB.ContainsKey(atomA);
		}
		public bool ContainsAtomB(Atom atomB)
		{
			return atomMapBA.ContainsKey(atomB);
		}
		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for an unpaired atom, so check with
		/// ContainsAtomB first; the same holds for GetAtomB with ContainsAtomA.
		/// </summary>
		public Atom GetAtomA(Atom atomB)
		{
			return this.atomMapBA[atomB];
		}
		public Atom GetAtomB(Atom atomA)
		{
			return this.atomMapAB[atomA];
		}
		/// <summary>
		/// Copies the pairs into a new array in dictionary enumeration order, so changing the array
		/// leaves the mapping unchanged.
		/// </summary>
		public AtomPair[] GetAtomMapAB()
		{
			AtomPair[] result = new AtomPair[atomMapAB.Count];
			int i = 0;
			foreach (KeyValuePair<Atom,Atom> atomMap in atomMapAB) result[i++] = new AtomPair(atomMap.Key,atomMap.Value);
			return result;
		}
		public AtomPair[] GetAtomMapBA()
		{
			AtomPair[] result = new AtomPair[atomMapBA.Count];
			int i = 0;
			foreach (KeyValuePair<Atom,Atom> atomMap in atomMapBA) result[i++] = new AtomPair(atomMap.Key,atomMap.Value);
			return result;
		}
		/// <summary>
		/// Does nothing for an unpaired atom; otherwise it removes the pair from both directions.
		/// </summary>
		public void RemoveAtomA(Atom atomA)
		{
			if (this.atomMapAB.ContainsKey(atomA) == true)
			{
				Atom atomB = this.atomMapAB[atomA];
				this.atomMapBA.Remove(atomB);
				this.atomMapAB.Remove(atomA);
			}
		}
		public void RemoveAtomB(Atom atomB)
		{
			if (this.atomMapBA.ContainsKey(atomB) == true)
			{
				Atom atomA = this.atomMapBA[atomB];
				this.atomMapAB.Remove(atomA);
				this.atomMapBA.Remove(atomB);
			}
		}
		#region ToString
		private static string MappingToString(Atom queryAtom, Atom trialAtom)
		{
			return "[" + queryAtom.ToString() + "," + trialAtom.ToString() + "]";
		}
		private static string MappingToString(Bond queryBond, Bond trialBond)
		{
			return "[" + queryBond.ToString() + "," + trialBond.ToString() + "]";
		}
		/// <summary>
		/// Writes one line per pair in [A,B] form, each ending with a line break, and returns an
		/// empty string for an empty mapping.
		/// </summary>
		public override string ToString()
		{
			StringBuilder result = new StringBuilder();
			foreach (KeyValuePair<Atom, Atom> atomMap in atomMapAB) result.AppendLine(StructureMapping.MappingToString(atomMap.Key, atomMap.Value));
			return result.ToString();
		}
		#endregion
		#endregion
	}
	#endregion
}
