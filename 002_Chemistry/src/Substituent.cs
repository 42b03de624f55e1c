using System;

namespace Chemistry {
	/// <summary>
	/// Class Substituent defins an atom substituent of molecule.
	/// </summary>
	public class Substituent {
		#region Data

		/// <summary>
		/// A substituent molecule.
		/// </summary>
		private Molecule molecule = null;

		/// <summary>
		/// An atom to geometrically attach the substituent.
		/// </summary>
		private Atom proxyAtom = null;
		#endregion Data

		#region Constructors (2)
		public Substituent(Molecule molecule, Atom proxyAtom) {
			if (molecule == null) throw new ArgumentNullException("molecule");
			if (proxyAtom == null) throw new ArgumentNullException("proxyAtom");

			this.molecule = molecule;
			this.proxyAtom = proxyAtom;
		}

		/// <summary>
		/// The proxy atom is looked up by Id in the cloned molecule so the copy points at its own
		/// atom, not at the source's.
		/// </summary>
		private Substituent(Substituent toCopy) {
			this.molecule = toCopy.Molecule.Clone();
			this.proxyAtom = molecule.FindAtom(toCopy.proxyAtom.Id);
		}
		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Provides copying clones of a Substituent class.
		/// </summary>
		/// <returns>A clone of a Substituent class.</returns>
		public Substituent Clone() {
			return new Substituent(this);
		}
		#endregion Public Methods

		#region Properties (2)
		/// <summary>
		/// Gets a substituent molecule.
		/// </summary>
		public Molecule Molecule {
			get { return this.molecule; }
		}

		/// <summary>
		/// Gets an atom to geometrically attach the substituent.
		/// </summary>
		public Atom ProxyAtom {
			get { return this.proxyAtom; }
		}
		#endregion Properties
	}
}
