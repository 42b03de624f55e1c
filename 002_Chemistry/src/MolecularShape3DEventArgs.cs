/*
 * Event data that hands one MolecularShape3D to handlers; the reference is set once by the
 * constructor and exposed read-only.
 */
using Mathematics;

namespace Chemistry
{
    /// <summary>
    /// Does not derive from System.EventArgs.
    /// </summary>
    public class MolecularShape3DEventArgs
    {
        #region Private data members.

        private MolecularShape3D molecularShape;

        #endregion // Private data members.

        #region Constructor.

        public MolecularShape3DEventArgs(MolecularShape3D molecularShape)
        {
            this.molecularShape = molecularShape;
        }

        #endregion // Constructor.

        #region Public properties.

        public MolecularShape3D MolecularShape
        {
            get
            {
                return molecularShape;
            }
        }
        #endregion // Public properties.
    }
}
