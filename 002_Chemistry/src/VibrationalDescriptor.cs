/*
 * Computes a vibration-inspired molecular descriptor as a sampled function. GetResult fills x with
 * 32 points spanning one period of an iodine single-bond oscillation, then adds one sine wave per
 * non-hydrogen atom into y. Each wave uses the mean force constant of the atom's bonds to other
 * heavy atoms and the mean mass of the atom and those neighbours. It can also take a phase shift
 * from the atom's distance to the molecular center. Calculate does no work, and the settings are
 * read on each GetResult call.
 */
using System;
using System.ComponentModel;
using Mathematics;
using Space3D;

namespace Chemistry
{
  public class VibrationalDescriptor : MolecularCalculator<double>
  {
    public VibrationalDescriptor()
      : base()
    {
    }

    public override IChemicalCalculator<double> CreateNew()
    {
      return new VibrationalDescriptor();
    }

    [Category("General"), Description("The name of the descriptor.")]
    public override string Name
    {
      get
      {
        return "Molecular Descriptor (VIB)";
      }
    }

    public override ResultType[] GetResultTypes()
    {
      return new ResultType[] { ResultType.Function };
    }

    private int vectorDimension = 32;

    private bool useUnifiedHalogens = true;
    private bool use3DCoordinates = false;

    /// <summary>
    /// GetMass uses this mass for every group VIIA atom when UseUnifiedHalogens is on, so all
    /// halogens count as chlorine.
    /// </summary>
    private double unifiedHalogenMass = PeriodicTable.GetAtomicMass(PeriodicTable.Element.Cl);

    /// <summary>
    /// When Use3DCoordinates is set, each atom's distance from the molecular center is scaled by
    /// this to give its phase angle.
    /// </summary>
    private double weighting3D = 0.2;

    #region Adjustable parameters

    [Category("Parameters"), Description("The percentage of weighting molecular 3D information.")]
    public double Weighting3D
    {
      get
      {
        return weighting3D;
      }
      set
      {
        // Both bounds are inclusive. An out-of-range value throws and keeps the previous
        // weighting.
        if ((value < 0.0) || (value > 1.0))
          throw new ArgumentOutOfRangeException("Weighting3D", "The value of weighting molecular 3D information" +
            " must satisfy condition: w e [0, 1]");

        weighting3D = value;
      }
    }

    #endregion

    #region Switches

    [Category("Switches"), Description("Indicates whether to use a unique atom type for all halogen atoms.")]
    public bool UseUnifiedHalogens
    {
      get
      {
        return useUnifiedHalogens;
      }
      set
      {
        useUnifiedHalogens = value;
      }
    }

    [Category("Switches"), Description("Indicates whether to use 3D coordinates.")]
    public bool Use3DCoordinates
    {
      get
      {
        return use3DCoordinates;
      }
      set
      {
        use3DCoordinates = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Copies only the halogen and 3D switches. A null source throws before anything changes.
    /// </summary>
    public void CopySettingsFrom(VibrationalDescriptor other)
    {
      if (other == null)
        throw new ArgumentNullException("other");

      this.useUnifiedHalogens = other.useUnifiedHalogens;
      this.use3DCoordinates = other.use3DCoordinates;
    }

    #endregion

    #region Non-public members

    protected override void Initialize()
    {
      // A null system throws InvalidOperationException, and any system that is not a Molecule
      // throws NotImplementedException.
      if (this.MolecularSystem != null)
      {
        if (!(this.MolecularSystem is Molecule))
          throw new NotImplementedException("VibrationalDescriptor.Initialize: Descriptor is not available for more than 1 molecule");
      }
      else
        throw new InvalidOperationException("VibrationalDescriptor.Initialize: No molecular system specified");
    }

    public override void Calculate()
    {
      // Nothing to do...
    }

    protected override int VectorDimension
    {
      get
      {
        return vectorDimension;
      }
    }

    public override void GetResult(Vector<double> x, Vector<double> y)
    {
      double atomicMassCl = PeriodicTable.GetAtomicMass(PeriodicTable.Element.Cl);

      EnsureVectorDimension(x);
      EnsureVectorDimension(y);

      double forceConstant = GetForceConstant(BondType.Single);

      double massI = PeriodicTable.GetAtomicMass(PeriodicTable.Element.I);

      double vibrationalFrequencyI = Math.Sqrt(forceConstant / massI);

      // The grid spans one period 2π/ω with ω = √(310/m_I). With m_I about 126.9, ω ≈ 1.563 and
      // the domain ≈ 4.02, so h ≈ 0.126 for 32 samples.
      double domain = 2.0 * Math.PI / vibrationalFrequencyI;

      double h = domain / vectorDimension;

      // y is zeroed because the atom waves below are added onto it.
      for (int i = 0; i < vectorDimension; i++)
      {
        x[i] = i * h;
        y[i] = 0.0;
      }

      for (int j = 0; j < MolecularSystem.CountAtoms; j++)
      {
        Atom centralAtom = MolecularSystem.GetAtom(j);

        // Hydrogen atoms add no wave and are also skipped as neighbours, so their bonds never
        // count.
        if (centralAtom.Element == PeriodicTable.Element.H)
          continue;

        double atomForceConstant = 0.0;
        double reducedMass = GetMass(centralAtom);
        int countConnections = 0;

        for (int k = 0; k < centralAtom.CountBonds; k++)
        {
          Bond currentBond = centralAtom.GetBond(k);
          Atom connectedAtom = currentBond.GetAtomConnectedTo(centralAtom);

          if (connectedAtom.Element == PeriodicTable.Element.H)
            continue;

          countConnections++;
          // Bond types outside the four known ones add a force constant of 0 but still count as a
          // connection.
          atomForceConstant += GetForceConstant(currentBond);
          reducedMass += GetMass(connectedAtom);
        }

        // An atom with no heavy neighbours keeps k = 0 and frequency 0, so it adds the constant
        // amplitude·sin(phase), which is zero without 3D.
        if (countConnections > 0)
          atomForceConstant /= countConnections;
        // The +1 counts the central atom, so a carbon bonded to two carbons gives a mean of about
        // 12.01.
        reducedMass = (reducedMass / (countConnections + 1));

        double atomVibrationalQuantum = Math.Sqrt(atomForceConstant / reducedMass);

        double vibrationalAmplitude = 0.1 * Math.Sqrt(reducedMass);

        double phaseAngle = 0.0;

        if (use3DCoordinates)
          phaseAngle = weighting3D * Vector3D.CalcDistance(centralAtom, this.MolecularSystem.Center);

        for (int i = 0; i < vectorDimension; i++)
        {
          double xCoord = i * h;

          // Example: for that carbon with one single and one double bond, k = (310+549)/2 = 429.5
          // and ω ≈ √(429.5/12.01) ≈ 5.98. The wave frequency is 2·5.98 ≈ 11.96 and the amplitude
          // is 0.1·√12.01 ≈ 0.35.
          y[i] += vibrationalAmplitude * Math.Sin(countConnections * atomVibrationalQuantum * xCoord + phaseAngle);
        }
      }
    }

    public override void GetResult(Vector<double> x)
    {
      // The temporary vector receives the grid, and the caller's vector receives the summed
      // values.
      Vector<double> y = new Vector<double>(VectorDimension);

      GetResult(y, x);
    }

    /// <summary>
    /// Aromatic bonds map to 1.5, and any unlisted type maps to 0.
    /// </summary>
    private static double GetBondOrder(Bond bond)
    {
      if (bond.BondType == BondType.Single)
        return 1.0;

      if (bond.BondType == BondType.Double)
        return 2.0;

      if (bond.BondType == BondType.Triple)
        return 3.0;

      if (bond.BondType == BondType.Aromatic)
        return 1.5;

      return 0.0;
    }

    private static double GetForceConstant(BondType bondType)
    {
      if (bondType == BondType.Single)
        return 310.0;

      if (bondType == BondType.Double)
        return 549.0;

      if (bondType == BondType.Triple)
        return 600.0;

      if (bondType == BondType.Aromatic)
        return 469.0;

      return 0.0;
    }

    private static double GetForceConstant(Bond bond)
    {
      return GetForceConstant(bond.BondType);
    }

    /// <summary>
    /// The halogen substitution applies to central atoms and neighbours alike.
    /// </summary>
    private double GetMass(Atom atom)
    {
      if (useUnifiedHalogens && (PeriodicTable.GetGroup(atom.Element) == PeriodicTable.Group.VIIA))
        return unifiedHalogenMass;

      return atom.Mass;
    }

    #endregion
  }
}
