/*
 * Names the two sources that bond data can come from: thermodynamics or statistics.
 */
namespace Chemistry.Chemesis {
	public enum BondDataSource {
		Thermodynamics,
		Statistics
	}
}
