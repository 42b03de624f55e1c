namespace Chemistry
{
    /// <summary>
    /// One Fourier term of a torsion of four atom types:
    /// E = TorsionBarrier / Multiplicity * (1 + cos(Periodicity * phi - PhaseOffset)).
    /// </summary>
    public class TorsionalParam : ForceFieldParam
    {
        private string typeA;
        private string typeB;
        private string typeC;
        private string typeD;
        private double multiplicity;
        private double torsionBarrier;
        private double phaseOffset;
        private double periodicity;

        public TorsionalParam(string typeA, string typeB, string typeC, string typeD,
            double multiplicity, double torsionBarrier, double phaseOffset, double periodicity)
        {
            this.typeA = typeA;
            this.typeB = typeB;
            this.typeC = typeC;
            this.typeD = typeD;
            this.multiplicity = multiplicity;
            this.torsionBarrier = torsionBarrier;
            this.phaseOffset = phaseOffset;
            this.periodicity = periodicity;
        }

        /// <summary>
        /// The divisor of the barrier (the number of torsions sharing the central bond).
        /// </summary>
        public double Multiplicity
        {
            get { return multiplicity; }
        }

        /// <summary>
        /// In kcal/mol.
        /// </summary>
        public double TorsionBarrier
        {
            get { return torsionBarrier; }
        }

        /// <summary>
        /// In radians.
        /// </summary>
        public double PhaseOffset
        {
            get { return phaseOffset; }
        }

        public double Periodicity
        {
            get { return periodicity; }
        }
    }
}
