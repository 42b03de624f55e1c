namespace Chemistry
{
    /// <summary>
    /// An intramolecular pair of atoms that are 1-4 connected or not bonded, with their distance
    /// cached by the force field.
    /// </summary>
    internal class NonBondedAtomPair
    {
        internal Atom atomA;
        internal Atom atomB;
        internal double distance;
        internal bool is14Connected;

        internal NonBondedAtomPair(Atom atomA, Atom atomB, bool is14Connected)
        {
            this.atomA = atomA;
            this.atomB = atomB;
            this.is14Connected = is14Connected;
        }
    }
}
