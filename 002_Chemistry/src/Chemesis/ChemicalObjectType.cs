/*
 * Lists the four kinds of chemical object: electron, atom, bond and molecule.
 */
namespace Chemistry.Chemesis {
	public enum ChemicalObjectType {
		Electron,
		Atom,
		Bond,
		Molecule
	};
}
