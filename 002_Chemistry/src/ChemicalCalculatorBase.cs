/*
 * Declares calculators that run Calculate and then give a scalar result or fill one or two
 * vectors. GetResultTypes names the result shapes offered, and CreateNew makes a fresh instance.
 */
using Mathematics;

namespace Chemistry {
	public enum ResultType {
		Scalar,
		Vector,
		Function
	}
	public interface IChemicalCalculator<TValue> {
		string ChemicalObjectName { get; }
		string LabelX { get; }
		string LabelY { get; }
		string Name { get; }
		IChemicalCalculator<TValue> CreateNew();
		void Calculate();
		TValue GetResult();
		void GetResult(Vector<TValue> x);
		void GetResult(Vector<TValue> x, Vector<TValue> y);
		ResultType[] GetResultTypes();
	}
}
