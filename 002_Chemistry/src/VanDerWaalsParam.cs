namespace Chemistry
{
    /// <summary>
    /// Van der Waals parameter of an atom type: the radius R* (half the distance of the energy
    /// minimum) and the well depth epsilon.
    /// </summary>
    public class VanDerWaalsParam : ForceFieldParam
    {
        private string type;
        private double rStar;
        private double epsilon;

        public VanDerWaalsParam(string type, double rStar, double epsilon)
        {
            this.type = type;
            this.rStar = rStar;
            this.epsilon = epsilon;
        }

        /// <summary>
        /// In Å.
        /// </summary>
        public double RStar
        {
            get { return rStar; }
        }

        /// <summary>
        /// In kcal/mol.
        /// </summary>
        public double Epsilon
        {
            get { return epsilon; }
        }
    }
}
