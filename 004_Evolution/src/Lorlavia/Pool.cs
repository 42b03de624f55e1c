using System;
using System.Collections;
using System.Collections.Generic;
using Base;

namespace Evolution.Lorlavia
{
	/// <summary>
	/// This class represents a common place for a set of abstracta and their associated interactions
	/// </summary>
	public class Pool
	{
		public Pool()
		{
		}

		/// <summary>
		/// Gets the total amount of abstracta currently contained in this pool, i. e. the number of entity instances
		/// Note: An abstract instance of a specific class type is distinguished from other instances of the same type by its UID
		/// and further encapsulated with an auxiliary reference UID besides the one created lastly
		/// Two instances of the same type are counted as two entity instances
		/// </summary>
		/// <value></value>
		public int Size
		{
			get
			{
				int size = 0;

				// Each per-type list is counted separately, so the total is the sum of list
				// lengths across all types; an empty pool yields zero.
				foreach (KeyValuePair<int, List<IAbstract>> list in abstracta)
				{
					size += list.Value.Count;
				}

				return size;
			}
		}

		/// <summary>
		/// Adds the specified abstractum to this pool
		/// </summary>
		/// <param name="abstractX"></param>
		public void Add(IAbstract abstractX)
		{
			if (abstractX == null)
			{
				throw new ArgumentNullException("abstractX");
			}

			// Abstracta are bucketed by their integer Type; the first abstractum of a new type
			// creates the bucket holding it.
			List<IAbstract> list = this.FindAbstracta(abstractX.Type);

			if (list == null)
			{
				list = new List<IAbstract>();
				list.Add(abstractX);

				this.abstracta.Add(abstractX.Type, list);
			}
			else
			{
				// Duplicates are detected by the list's equality check, so the same instance is
				// rejected but an equal-comparing distinct instance is rejected too if Equals is
				// overridden.
				if (list.Contains(abstractX))
				{
					throw new DuplicateObjectException("The specified abstractum already exists within this pool: " + abstractX.ToString(), "abstractX");
				}
				else
				{
					list.Add(abstractX);
				}
			}
		}

		/// <summary>
		/// Returns whether this pool contains the specified abstractum
		/// </summary>
		/// <param name="abstractX"></param>
		/// <returns></returns>
		public bool Contains(IAbstract abstractX)
		{
			if (abstractX == null)
			{
				throw new ArgumentNullException("abstractX");
			}

			bool contains = false;
			List<IAbstract> list = null;

			// An unknown type means no bucket exists, which counts as not contained rather than an
			// error.
			if (abstracta.TryGetValue(abstractX.Type, out list))
			{
				contains = list.Contains(abstractX);
			}

			return contains;
		}

		/// <summary>
		/// Returns the list of all contained abstracta which match the specified abstract type; null, if none was found
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public List<IAbstract> FindAbstracta(int type)
		{
			List<IAbstract> list = null;
			List<IAbstract> foundList = null;

			// The returned list is the live bucket, not a copy, so callers that modify it change
			// the pool directly.
			if (abstracta.TryGetValue(type, out list))
			{
				foundList = list;
			}

			return foundList;
		}

		/// <summary>
		/// Returns a list of all contained abstracta
		/// </summary>
		/// <returns></returns>
		public IList<IAbstract> GetAbstracta()
		{
			// Builds a fresh flat list each call; order follows dictionary enumeration, then
			// insertion order within each bucket.
			List<IAbstract> selectedList = new List<IAbstract>();

			foreach (KeyValuePair<int, List<IAbstract>> list in abstracta)
			{
				selectedList.AddRange(list.Value);
			}

			return selectedList;
		}

		/// <summary>
		/// Returns a list of all contained abstracta with a specific system size; an empty list if no abstracta were found
		/// </summary>
		/// <param name="minSize"></param>
		/// <param name="maxSize"></param>
		/// <param name="nonFinalized"></param>
		/// <returns></returns>
		public IList<IAbstract> GetAbstracta(int minSize, int maxSize, bool nonFinalized)
		{
			// Sizes are inclusive bounds, so minSize equal to maxSize selects exactly one
			// subsystem size.
			if (minSize < 0)
			{
				throw new ArgumentOutOfRangeException("minSize", "A size must meet condition: s ≥ 0");
			}

			if (maxSize < 0)
			{
				throw new ArgumentOutOfRangeException("maxSize", "A size must meet condition: s ≥ 0");
			}

			if (maxSize < minSize)
			{
				throw new ArgumentOutOfRangeException("maxSize", "The specified maximum size is smaller than the specified minimum size: maxSize < minSize");
			}

			List<IAbstract> selectedList = new List<IAbstract>();

			// Selection by size runs an iterator per candidate, so cost grows with both pool size
			// and subsystem size.
			IList<IAbstract> list = (nonFinalized == true) ? this.GetNonFinalizedAbstracta() : this.GetAbstracta();

			if (list.Count > 0)
			{
				selectedList.Capacity = list.Count;

				for (int i = 0; i < list.Count; i++)
				{
					IAbstract _abstract = list[i];

					int subSysSize = GetSubSystemSize(_abstract);

					if (subSysSize >= minSize && subSysSize <= maxSize)
					{
						selectedList.Add(_abstract);
					}
				}
			}

			return selectedList;
		}

		/// <summary>
		/// Returns a list of all non-finalized abstracta; an empty list if no abstracta were found
		/// </summary>
		/// <returns></returns>
		public IList<IAbstract> GetNonFinalizedAbstracta()
		{
			List<IAbstract> selectedList = new List<IAbstract>();

			IList<IAbstract> list = this.GetAbstracta();

			if (list.Count > 0)
			{
				selectedList.Capacity = list.Count;

				for (int i = 0; i < list.Count; i++)
				{
					IAbstract _abstract = list[i];

					// An abstractum is non-finalized while it has fewer interactions than
					// interfaces.
					if (_abstract.IsFinalized == false)
					{
						selectedList.Add(_abstract);
					}
				}
			}

			return selectedList;
		}

		/// <summary>
		/// Returns a list of all interacting abstrcta; an empty list if no interacting abstract were found
		/// </summary>
		/// <returns></returns>
		public IList<IAbstract> GetInteractingAbstracta()
		{
			List<IAbstract> interactingList = new List<IAbstract>();

			IList<IAbstract> list = this.GetAbstracta();

			if (list.Count > 0)
			{
				interactingList.Capacity = list.Count;

				for (int i = 0; i < list.Count; i++)
				{
					IAbstract _abstract = list[i];

					if (_abstract.IsInteracting == true)
					{
						interactingList.Add(_abstract);
					}
				}
			}

			return interactingList;
		}

		/// <summary>
		/// Removes the specified abstractum from this pool
		/// </summary>
		/// <param name="abstractX"></param>
		/// <returns></returns>
		public bool Remove(IAbstract abstractX)
		{
			if (abstractX == null)
			{
				throw new ArgumentNullException("abstractX");
			}

			// Removing from the bucket leaves an empty list behind when its last member goes, so
			// the type stays a key with zero entries.
			List<IAbstract> list = this.FindAbstracta(abstractX.Type);

			if (list == null)
			{
				throw new OperationFailedException("Removal of abstractum failed: This pool contains no abstracta of type [" + abstractX.Type.ToString() + "]", "Pool.Remove");
			}

			if (list.Remove(abstractX) == false)
			{
				throw new OperationFailedException("Removal of abstractum failed: " + abstractX.ToString(), "Pool.Remove");
			}

			return true;
		}

		/// <summary>
		/// Removes the specified pair of abstracta from this pool
		/// </summary>
		/// <param name="abstractPair"></param>
		/// <returns></returns>
		public bool Remove(Pair<IAbstract, IAbstract> abstractPair)
		{
			if (abstractPair == null)
			{
				throw new ArgumentNullException("abstractPair");
			}

			// A is removed before B, so if B fails the pool is left with A already gone.
			if (Remove(abstractPair.ItemA) == false)
			{
				throw new OperationFailedException("Removal of abstractum A failed: " + abstractPair.ItemA.ToString(), "Pool.Remove");
			}

			if (Remove(abstractPair.ItemB) == false)
			{
				throw new OperationFailedException("Removal of abstractum B failed: " + abstractPair.ItemB.ToString(), "Pool.Remove");
			}

			return true;
		}

		/// <summary>
		/// Selects a pair of abstracta randomly from all contained abstracta
		/// </summary>
		/// <param name="nonFinalized"></param>
		/// <returns></returns>
		public Pair<IAbstract, IAbstract> SelectAbstractPairByRandom(bool nonFinalized)
		{
			IList<IAbstract> abstractSet = (nonFinalized == true) ? this.GetNonFinalizedAbstracta() : this.GetAbstracta();

			return SelectAbstractPairByRandomFrom(abstractSet);
		}

		/// <summary>
		/// Selects randomly a pair of abstracta from the specified set of abstracta; null, if the set does not
		/// contain any or one abstractum
		/// </summary>
		/// <param name="abstractSet"></param>
		/// <returns></returns>
		public static Pair<IAbstract, IAbstract> SelectAbstractPairByRandomFrom(IList<IAbstract> abstractSet)
		{
			if (abstractSet == null)
			{
				throw new ArgumentNullException("abstractSet");
			}

			// Fewer than two candidates cannot form a pair of distinct positions, hence null.
			if (abstractSet.Count > 1)
			{
				int indexA = EvolutionRandom.Next(abstractSet.Count);
				int indexB = 0;

				// Redraws until B differs from A, which guarantees two distinct indices; with two
				// entries each draw succeeds with probability one half.
				do
				{
					indexB = EvolutionRandom.Next(abstractSet.Count);
				} while (indexA == indexB);

				IAbstract _abstractA = abstractSet[indexA];
				IAbstract _abstractB = abstractSet[indexB];

				return new Pair<IAbstract, IAbstract>(_abstractA, _abstractB);
			}
			else
			{
				return null;
			}
		}

		public static void Shake(IList<IAbstract> abstractSet)
		{
			if (abstractSet == null)
			{
				throw new ArgumentNullException("abstractSet");
			}

			// Performs Count / 2 random swaps, for example 5 swaps on 10 entries; draws that pick
			// the same index are skipped rather than retried, and a list of one entry is left
			// unchanged.
			for (int i = 0; i < abstractSet.Count / 2; i++)
			{
				int indexA = EvolutionRandom.Next(abstractSet.Count);
				int indexB = EvolutionRandom.Next(abstractSet.Count);

				if (indexA != indexB)
				{
					IAbstract abstractX = abstractSet[indexA];
					IAbstract abstractY = abstractSet[indexB];

					abstractSet[indexA] = abstractY;
					abstractSet[indexB] = abstractX;
				}
			}
		}

		/// <summary>
		/// Adds the specified interaction to this pool
		/// </summary>
		/// <param name="interaction"></param>
		public void Add(IInteraction interaction)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction");
			}

			// Lookup is order-independent, so an interaction between A and B also blocks one
			// between B and A.
			if (this.FindInteraction(interaction.InterfaceA, interaction.InterfaceB) != null)
			{
				throw new DuplicateObjectException("The specified interaction already exists within this pool: " + interaction.ToString(), "interaction");
			}

			this.interactions.Add(interaction);
		}

		/// <summary>
		/// Adds the specified interactions to this pool
		/// </summary>
		/// <param name="interactionSet"></param>
		public void Add(IList<IInteraction> interactionSet)
		{
			if (interactionSet == null)
			{
				throw new ArgumentNullException("interactionSet");
			}

			// Bulk adding bypasses the duplicate check done by the single-interaction overload.
			this.interactions.AddRange(interactionSet);
		}

		/// <summary>
		/// Returns an interaction that is related to the specified interfaces; null, if no associated interaction was found
		/// </summary>
		/// <param name="interfaceA"></param>
		/// <param name="interfaceB"></param>
		/// <returns></returns>
		public IInteraction FindInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			if (interfaceA == null)
			{
				throw new ArgumentNullException("interfaceA");
			}

			if (interfaceB == null)
			{
				throw new ArgumentNullException("interfaceB");
			}

			IInteraction foundInteraction = null;

			for (int i = 0; i < interactions.Count; i++)
			{
				IInteraction interaction = interactions[i];

				// Interfaces are compared by reference, in either order.
				if ((interaction.InterfaceA == interfaceA && interaction.InterfaceB == interfaceB) ||
					(interaction.InterfaceA == interfaceB && interaction.InterfaceB == interfaceA))
				{
					foundInteraction = interaction;
					break;
				}
			}

			return foundInteraction;
		}
		
		/// <summary>
		//	Returns a list of all interactions of this pool
		/// </summary>
		/// <returns></returns>
		public IList<IInteraction> GetInteractions()
		{
			// Returns a copy, so callers can alter the result without touching the pool's
			// interactions.
			List<IInteraction> interactionSet = new List<IInteraction>(interactions.Count);
			interactionSet.AddRange(interactions);

			return interactionSet;
		}

		/// <summary>
		/// Returns the number of abstracta processed when iterating the subsystem that starts at the specified abstractum
		/// </summary>
		/// <param name="abstractStart"></param>
		/// <returns></returns>
		private static int GetSubSystemSize(IAbstract abstractStart)
		{
			// The loop body is empty because advancing the iterator is all that is needed to count
			// processed abstracta.
			AbstractIterator iterator = new AbstractIterator(abstractStart);

			do
			{
			} while (iterator.Next());

			return iterator.CountAbstractaProcessed;
		}

		public void DebugOut()
		{
			System.Diagnostics.Debug.WriteLine(string.Empty);
			System.Diagnostics.Debug.WriteLine("POOL");
			System.Diagnostics.Debug.WriteLine("ABSTRACTA");

			IList<IAbstract> abstracta = this.GetAbstracta();

			for (int i = 0; i < abstracta.Count; i++)
			{
				IAbstract _abstract = abstracta[i];
				
				System.Diagnostics.Debug.WriteLine(_abstract.ToString());
			}

			IList<IInteraction> interactionSet = GetInteractions();

			System.Diagnostics.Debug.WriteLine("INTERACTIONS");

			for (int i = 0; i < interactionSet.Count; i++)
			{
				IInteraction interaction = interactionSet[i];

				System.Diagnostics.Debug.WriteLine(interaction.ToString());
			}
		}

		private Dictionary<int, List<IAbstract>> abstracta = new Dictionary<int, List<IAbstract>>();
		private List<IInteraction> interactions = new List<IInteraction>();
	}
}
