using System;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Represents a subdomain of a molecular surface.
	/// </summary>
	public class MolecularSurfaceDomain : Surface3D
	{
		/// <summary>
		/// Every region keeps the atom it was built for; this may be an atom with no points.
		/// </summary>
		private Atom atom = null;
		public MolecularSurfaceDomain(Atom atom)
		{
			if (atom == null) throw new ArgumentNullException("atom");
			this.atom = atom;
		}

		public Atom Atom
		{
			get { return atom; }
		}

		public override IShape3D CreateShape()
		{
			return new SurfaceShape3D(this);
		}
	}
}
