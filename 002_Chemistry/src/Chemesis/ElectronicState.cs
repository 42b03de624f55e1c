/*
 * Stores an element's electron configuration as two parallel lists, one of orbital types and one
 * of orbital states. Add and Clear keep them aligned, so index i in one matches index i in the
 * other. The element constructor loads a default configuration for H, C, N, O and S and throws
 * NotImplementedException for any other element. When mutableOrbitals is true, every default entry
 * is typed Mutable, the one type Add lets repeat; otherwise S, Px, Py and Pz are used, each at
 * most once. Entries are read back by position, with CountOrbitals as the bound.
 */
using System;
using System.Collections.Generic;
using static Chemistry.PeriodicTable;

namespace Chemistry.Chemesis
{
	/// <summary>
	/// Summary description for ElectronicState.
	/// </summary>
	public class ElectronicState
	{
		#region Public Constructors

		/// <summary>
		/// Leaves Element as Unknown and both lists empty.
		/// </summary>
		public ElectronicState()
		{
		}

		public ElectronicState(Element element, bool mutableOrbitals)
		{
			InitializeWithDefaultState(element, mutableOrbitals);
		}

		#endregion

		#region Public Properties

		public int CountOrbitals
		{
			get { return orbitalTypes.Count; }
		}

		public Element Element
		{
			get { return element; }
			set { element = value; }
		}

		#endregion

		#region Public Functions

		public void Add(OrbitalType orbitalType, OrbitalState orbitalState)
		{
			// A non-Mutable type may appear only once, so adding Px twice throws on the second
			// call, while two Mutable entries land at indexes 0 and 1.
			if (orbitalType != OrbitalType.Mutable)
			{
				// Check if the type of orbital for which new entry being is adding for already exists
				if (Exists(orbitalType))
					throw new ArgumentException("Adding a new orbital specificaton failed. An entry for the specified type of orbital already exists: " + orbitalType, "orbitalType");

				orbitalTypes.Add(orbitalType);
				orbitalStates.Add(orbitalState);
			}
			else
			{
				orbitalTypes.Add(orbitalType);
				orbitalStates.Add(orbitalState);
			}
		}

		/// <summary>
		/// Element is left unchanged.
		/// </summary>
		public void Clear()
		{
			orbitalTypes.Clear();
			orbitalStates.Clear();
		}

		public bool Exists(OrbitalType orbitalType)
		{
			return (IndexOf(orbitalType) >= 0);
		}

		/// <summary>
		/// Has no check of its own: an index outside 0 to CountOrbitals - 1 makes the list throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public OrbitalState GetOrbitalState(int index)
		{
			return orbitalStates[index];
		}

		public OrbitalType GetOrbitalType(int index)
		{
			return orbitalTypes[index];
		}

		#endregion

		#region Private Functions

		private void InitializeWithDefaultState(Element element, bool mutableOrbitals)
		{
			// Set before the switch, so the element stays recorded even when the default case
			// throws.
			this.element = element;

			switch (this.element)
			{
				case Element.H:
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.S, OrbitalState.OneValenceElectron);
					break;

				// Example: carbon without mutable orbitals gives four entries, S, Px, Py and Pz,
				// each OneValenceElectron; oxygen instead gives S and Px TwoFreeElectrons and only
				// Py and Pz a single valence electron.
				case Element.C:
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.S, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Px, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Py, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Pz, OrbitalState.OneValenceElectron);
					break;

				case Element.N:
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.S, OrbitalState.TwoFreeElectrons);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Px, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Py, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Pz, OrbitalState.OneValenceElectron);
					break;

				case Element.O:
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.S, OrbitalState.TwoFreeElectrons);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Px, OrbitalState.TwoFreeElectrons);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Py, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Pz, OrbitalState.OneValenceElectron);
					break;

				case Element.S:
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.S, OrbitalState.TwoFreeElectrons);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Px, OrbitalState.TwoFreeElectrons);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Py, OrbitalState.OneValenceElectron);
					Add(mutableOrbitals ? OrbitalType.Mutable : OrbitalType.Pz, OrbitalState.OneValenceElectron);
					break;

				default:
					throw new NotImplementedException("ElectronicState.SetupDefaultState: There is no electronic configuration available for this type of chemical element: " + element);
			}
		}

		private int IndexOf(OrbitalType orbitalType)
		{
			return orbitalTypes.IndexOf(orbitalType);
		}

		#endregion

		#region Private Fields

		private Element element = Element.Unknown;
		private List<OrbitalType> orbitalTypes = new List<OrbitalType>(10);
		private List<OrbitalState> orbitalStates = new List<OrbitalState>(10);

		#endregion
	}
}
