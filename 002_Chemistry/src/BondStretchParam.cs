namespace Chemistry
{
    /// <summary>
    /// Bond stretch parameter of a pair of atom types: E = ForceConstant * (r - EqDistance)^2.
    /// </summary>
    public class BondStretchParam : ForceFieldParam
    {
        private string typeA;
        private string typeB;
        private double forceConstant;
        private double eqDistance;

        public BondStretchParam(string typeA, string typeB, double forceConstant, double eqDistance)
        {
            this.typeA = typeA;
            this.typeB = typeB;
            this.forceConstant = forceConstant;
            this.eqDistance = eqDistance;
        }

        /// <summary>
        /// In kcal/(mol Å²).
        /// </summary>
        public double ForceConstant
        {
            get { return forceConstant; }
        }

        /// <summary>
        /// In Å.
        /// </summary>
        public double EqDistance
        {
            get { return eqDistance; }
        }
    }
}
