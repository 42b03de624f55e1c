namespace Chemistry
{
    /// <summary>
    /// Angle bend parameter of a triple of atom types: E = ForceConstant * (theta - EqAngle)^2.
    /// </summary>
    public class AngleBendParam : ForceFieldParam
    {
        private string typeA;
        private string typeB;
        private string typeC;
        private double forceConstant;
        private double eqAngle;

        public AngleBendParam(string typeA, string typeB, string typeC, double forceConstant, double eqAngle)
        {
            this.typeA = typeA;
            this.typeB = typeB;
            this.typeC = typeC;
            this.forceConstant = forceConstant;
            this.eqAngle = eqAngle;
        }

        /// <summary>
        /// In kcal/(mol rad²).
        /// </summary>
        public double ForceConstant
        {
            get { return forceConstant; }
        }

        /// <summary>
        /// In radians.
        /// </summary>
        public double EqAngle
        {
            get { return eqAngle; }
        }
    }
}
