/*
 * Defines torsion and ring-coordinate modes, and ICoordinate: a settable value that can be flagged
 * deterministic and recalculated.
 */
namespace Chemistry {
    public enum TorsionModifyMode { SetRandomValue, AddRandomOffset }
	public enum RingCoordinateType { Stretching, Folding, Flapping, Torsion, Amplitude, PhaseAngle }

    public interface ICoordinate {
        bool IsDeterministic { get; set; }
        double Value { get; set; }
        void Recalculate();
    }
}
