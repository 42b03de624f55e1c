using System;
using Evolution.Lorlavia;

using Space3D;


namespace Chemistry.Chemesis
{
    /// <summary>
    /// A chemical electron sets an interface of an atom abstracta to the 
    /// potential bonding energy relevant for determining positions of nuclei.
    /// </summary>
    public class CElectron : IInterface
    {
        /// <summary>
        /// Reference to the chemical atom abstracta associated with this instance
        /// of a chemical electron type.
        /// </summary>
        private CAtom atom = null;

        /// <summary>
        /// Designates the type of this electron, which is either a core electron or a 
        /// valence electron.
        /// </summary>
        private ElectronType electronType = ElectronType.Valence;

        /// <summary>
        /// The state of an electron is irrelevant if it is a core electron. This
        /// attribute designates the state of valence electrons in a chemical molecule.
        /// A valence electron could either be 'bound', i.e. participate in a chemical
        /// bond, or 'unbound'.
        /// </summary>
        private InterfaceState interfaceState = InterfaceState.InUse;


        /// <summary>
        /// Constructs a generic electron type as a valence electron.
        /// </summary>
        /// <param name="atom">The atom which holds this instance of an electron type.</param>
        public CElectron(CAtom atom)
        {
            if (atom == null)
                throw new ArgumentNullException("atom");

            this.atom = atom;
        }

        /// <summary>
        /// Constructs a generic electron type as a specified electron type.
        /// </summary>
        /// <param name="atom">The atom which holds this instance of an electron type.</param>
        /// <param name="electronType">The electron type (core electron or valence electron).</param>
        public CElectron(CAtom atom, ElectronType electronType)
        {
            if (atom == null)
                throw new ArgumentNullException("atom");

            this.atom = atom;
            this.electronType = electronType;
        }


        #region Properties

        public IAbstract Abstract 
        {
            get { return this.atom; }
        }

        internal CAtom Atom 
        {
            get { return this.atom; } 
        }

        public ElectronType ElectronType
        {
            get { return this.electronType; }
        }

        public InterfaceState InterfaceState
        {
            get { return this.interfaceState; }
            set { this.interfaceState = value; }
        }

        public InterfaceType InterfaceType 
        {
            get { return InterfaceType.SenderReceiver; }
        }

        public int Type
        {
            get { return (int)this.electronType; }
        }
		#endregion


        #region Methods

        public bool IsCompatibleWith(IInterface interfaceX)
        {
            if (interfaceX == null)
                throw new ArgumentNullException("interfaceX");

            // Any non-electron interface is never compatible.
            if (interfaceX is CElectron)
            {
                CElectron electron = interfaceX as CElectron;

                // Only two valence electrons are compatible; core electrons never bond.
                // The relation is symmetric.
                return (this.electronType == ElectronType.Valence) && (electron.electronType == ElectronType.Valence);
            }
            else
                return false;
        }
        #endregion
       

        #region Debug stuff

        public void DebugOut()
        {         
            #region Debug...

            System.Diagnostics.Debug.WriteLine("Interface Type of the Numeric Operator: " + this.InterfaceType.ToString());
            System.Diagnostics.Debug.WriteLine(this.ToString());

            #endregion
        }
        #endregion
    }
}
