/*
 * Enumerates electron roles, orbital occupation states, orbital shapes from s through the d set
 * plus a mutable kind, and named molecular fragments ending in None.
 */
namespace Chemistry.Chemesis {
	public enum ElectronType {
		Valence,
		Free,
		Excessive,
		Deficient,
		Core
	}

	public enum OrbitalState {
		Empty,
		OneValenceElectron,
		TwoValenceElectrons,
		TwoFreeElectrons
	}

	public enum OrbitalType {
		S,
		Px, Py, Pz,
		Dxy, Dyz, Dzx, Dx2y2, Dz2,
		Mutable
	}

	public enum Fragment {
		CH3, CH2, CH, C,
		NH2, NH, N,
		OH, O,
		HCO, CO, COOH, COO,
		HCsp2sp2CH, HCsp2sp2N,
		Csp2sp2C,
		None
	}
}
