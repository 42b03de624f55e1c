/*
 * Models one atomic orbital as a bonding interface that always belongs to an atom and can later be
 * tied to a molecule through AssociateTo. Abstract reports that molecule once one is set, and the
 * atom before that, so the owner seen through the interface changes after association.
 * IsCompatibleWith lets two orbitals bond only when each holds exactly one valence electron.
 * OrbitalState has a public setter, so compatibility can change over an orbital's life.
 */
using System;
using System.Diagnostics;

using Evolution.Lorlavia;

namespace Chemistry.Chemesis
{
	/// <summary>
	/// Summary description for COrbital.
	/// </summary>
	public class COrbital : IInterface
	{
		#region Public Constructors

		/// <summary>
		/// This overload leaves the state at its field default, Empty, so such an orbital is
		/// compatible with no other orbital until its state is set.
		/// </summary>
		public COrbital(CAtom atom, OrbitalType orbitalType)
		{
			if (atom == null)
				throw new ArgumentNullException("atom");

			this.atom = atom;
			this.orbitalType = orbitalType;
		}

		public COrbital(CAtom atom, OrbitalType orbitalType, OrbitalState orbitalState)
		{
			if (atom == null)
				throw new ArgumentNullException("atom");

			this.atom = atom;
			this.orbitalType = orbitalType;
			this.orbitalState = orbitalState;
		}

		#endregion

		#region IInterface Members

		#region IInterface properties

		public IAbstract Abstract
		{
			get
			{
				if (molecule != null)
					return molecule;
				else
					return atom;
			}
		}

		internal CAtom Atom
		{
			get { return atom; }
		}

		internal CMolecule Molecule
		{
			get { return molecule; }
		}

		public OrbitalState OrbitalState
		{
			get { return orbitalState; }
			set { orbitalState = value; }
		}

		public OrbitalType OrbitalType
		{
			get { return orbitalType; }
		}

		#endregion

		#region IInterface functions

		/// <summary>
		/// Nothing in this class resets molecule to null, so after this call Abstract keeps
		/// returning the molecule instead of the atom.
		/// </summary>
		internal void AssociateTo(CMolecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			this.molecule = molecule;
		}

		public bool IsCompatibleWith(IInterface interfaceX)
		{
			bool result = false;

			if (interfaceX == null)
				throw new ArgumentNullException("interfaceX");

			// Interfaces of any other type give false; only a null argument throws.
			if (interfaceX is COrbital)
			{
				COrbital orbital = interfaceX as COrbital;
				// An atomic orbital can be bonded to other atomic orbital
				// if both contain an unpaired electron
				if (orbitalState == OrbitalState.OneValenceElectron && orbital.orbitalState == OrbitalState.OneValenceElectron)
					result = true;
			}

			return result;
		}

		#endregion

		#endregion

		#region Public Functions and non-identifier Properties

		public InterfaceState InterfaceState
		{
			get { return interfaceState; }
			set { interfaceState = value; }
		}

		public InterfaceType InterfaceType
		{
			get { return InterfaceType.SenderReceiver; }
		}

		public int Type
		{
			get { return (int)orbitalType; }
		}

		public override string ToString()
		{
			// Reads Atom rather than Abstract, so the text stays the same after association with a
			// molecule.
			return "O(" + orbitalType + "/" + Atom + ")";
		}

		public void DebugOut()
		{
			Debug.WriteLine("Interface Type of the Numeric Operator: " + InterfaceType);
			Debug.WriteLine(this.ToString());
		}


		#endregion

		#region Private Fields

		private CAtom atom = null;
		private CMolecule molecule = null;
		private OrbitalType orbitalType = OrbitalType.S;
		private OrbitalState orbitalState = OrbitalState.Empty;
		private InterfaceState interfaceState = InterfaceState.InUse;

		#endregion
	}
}
