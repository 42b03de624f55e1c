/*
 * Records, for one molecule, which input sets it was found in and every instance found in each
 * set, keeping one lazily created list per set slot.
 */
using System.Collections.Generic;

namespace Chemistry
{
	public class MoleculeSetInfo
	{
		private List<Molecule>[] instances = null;

		public MoleculeSetInfo(int countMoleculeSets)
		{
			instances = new List<Molecule>[countMoleculeSets];
		}

		public int CountMoleculeSets
		{
			get { return instances.Length; }
		}

		public int GetCountInstancesInSet(int setIndex)
		{
			return (instances[setIndex] != null) ? instances[setIndex].Count : 0;
		}

		public void AddInstanceToSet(int setIndex, Molecule instance)
		{
			// Lists are created only on the first add, so a null slot means the molecule never
			// appeared in that set.
			if (instances[setIndex] == null)
				instances[setIndex] = new List<Molecule>(1);
			instances[setIndex].Add(instance);
		}

		public Molecule GetInstanceInSet(int setIndex, int instanceIndex)
		{
			return (instances[setIndex] != null) ? instances[setIndex][instanceIndex] : null;
		}

		public Molecule FirstInstance
		{
			get
			{
				Molecule result = null;
				// Takes the first instance from the lowest-indexed set that has one, or returns
				// null if no set has one.
				for (int i = 0; i < instances.Length; i++)
				{
					if (instances[i] != null)
					{
						result = instances[i][0];
						break;
					}
				}
				return result;
			}
		}

		public bool AppearsInAllSets()
		{
			bool result = true;
			// Returns true when there are zero sets, since the loop finds no null slot.
			for (int i = 0; i < instances.Length; i++)
			{
				if (instances[i] == null)
				{
					result = false;
					break;
				}
			}
			return result;
		}
	}
}
