/*
 * Declares a collection of atoms that is read by count and index.
 */
namespace Chemistry {
	public interface IAtomicEnsemble {
		int              CountAtoms { get; }
		Atom             GetAtom(int index);
	}
}
