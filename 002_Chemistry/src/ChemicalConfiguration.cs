/*
 * Holds configuration choices for atom numbering, ring-closure constraints, the force-field
 * method, and whether distances use mean or RMS deviation.
 */
namespace Chemistry {
	public enum AtomNumbering { IndexBased };
	public enum RingClosureCriterion { 
		BondLengthConst,
		BondLengthAndOneBondAngleConst,
		BondLengthAndTwoBondAnglesConst
	};
	public enum ForceFieldMethod { Amber, Dreiding };
	public enum DistanceCalculationMode { MeanDeviation, RmsDeviation };
}
