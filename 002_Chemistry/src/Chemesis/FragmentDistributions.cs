namespace Chemistry.Chemesis
{
  /// <summary>
  /// Produces fragment distributions.
  /// </summary>
  public static class FragmentDistributions
  {
#region fields

    /// <summary>
    /// The fragment distribution of ethane (C2H6).
    /// </summary>
    public static FragmentInfo[] Ethane;

    /// <summary>
    /// The base set of all alkane hydrocarbons: CnH2n+2, with n ≥ 2.
    /// </summary>
    public static FragmentInfo[] HydrocarbonsChainsAndRings;

    /// <summary>
    /// Set of 28 simple hydrocarbons, CnHx with x &lt; 18 used in: 
    /// "Theoretical Calculation of the Gas-Chromatographic Peak-Capacity" (J. Chromatogr., 241, 9, 1982)
    /// </summary>
    public static FragmentInfo[] HydrocarbonsBase;

    /// <summary>
    /// Set of 41 hydrocarbons used in: 
    /// "Theoretical Calculation of the Gas-Chromatographic Peak-Capacity" (J. Chromatogr., 241, 9, 1982)
    /// </summary>
    public static FragmentInfo[] HydrocarbonsComplex;

    /// <summary>
    /// Set of hydrocarbons used in: 
    /// "Entwickung von Struktur - Retentions - Modellen für die Gaschromatographie mit Hilfe Topologischer Indizes" (Dissertation, Universität Leipzig 1981).
    /// </summary>
    public static FragmentInfo[] HydrocarbonsCustom;

    /// <summary>
    /// Fragment distribution of unsaturated hydrocarbons.
    /// </summary>
    public static FragmentInfo[] HydrocarbonsUnsaturated;

    /// <summary>
    /// Fragment distribution of conjugated aromatic hydrocarbons.
    /// </summary>
    public static FragmentInfo[] HydrocarbonsConjugatedAromatic;

    /// <summary>
    /// Fragment distribution of heterocyclic compounds.
    /// </summary>
    public static FragmentInfo[] HeteroCompounds;

    /// <summary>
    /// Fragment distribution of aliphatic amino acids.
    /// </summary>
    public static FragmentInfo[] AminoAcidsAliphatic;

    /// <summary>
    /// Fragment distribution of aliphatic amino acids.
    /// </summary>
    public static FragmentInfo[] AminoAcidsAliphatic2;

    /// <summary>
    /// Fragment distribution of 20 most important amino acids.
    /// </summary>
    public static FragmentInfo[] AminoAcids;

    /// <summary>
    /// Leucine or Isoleucine.
    /// </summary>
    public static FragmentInfo[] LeuIle;
#endregion // fields

    /// <summary>
    /// Initializes the static fields of the <see cref="FragmentDistributions"/> class.
    /// </summary>
    static FragmentDistributions()
    {
      // Every array below is created once, when the type is initialized, and is shared through
      // public fields. FragmentDistribution clones the entries, but the arrays themselves can
      // still be reassigned or edited by any caller.
      FragmentDistributions.Ethane = new FragmentInfo[1]
      {
        new FragmentInfo( Fragment.CH3, 1 )
      };
      FragmentDistributions.HydrocarbonsChainsAndRings = new FragmentInfo[1]
      {
        new FragmentInfo( Fragment.CH2, 1 ) 
      };
      FragmentDistributions.HydrocarbonsBase = new FragmentInfo[1]
      {
        new FragmentInfo( Fragment.CH, 1 ) 
      };
      FragmentDistributions.HydrocarbonsComplex = new FragmentInfo[1]
      {
        new FragmentInfo( Fragment.C, 1 )
      };
      // Each Fragment value may appear only once per array, otherwise building a
      // FragmentDistribution from the array throws.
      FragmentDistributions.HydrocarbonsCustom = new FragmentInfo[3]
      {
        new FragmentInfo( Fragment.C, 1 ),
        new FragmentInfo( Fragment.CH, 9 ),
        new FragmentInfo( Fragment.CH2, 2 ),
      };
      FragmentDistributions.HydrocarbonsUnsaturated = new FragmentInfo[2]
      {
        new FragmentInfo( Fragment.C, 1 ),
        new FragmentInfo( Fragment.CH, 8 )
      };
      FragmentDistributions.HydrocarbonsConjugatedAromatic = new FragmentInfo[2]
      {
        new FragmentInfo( Fragment.C, 1 ),
        new FragmentInfo( Fragment.HCsp2sp2CH, 3 )
      };
      FragmentDistributions.HeteroCompounds = new FragmentInfo[3]
      {
        new FragmentInfo( Fragment.C, 1 ),
        new FragmentInfo( Fragment.HCsp2sp2CH, 2 ),
        new FragmentInfo( Fragment.HCsp2sp2N, 1 ),
      };
      FragmentDistributions.AminoAcidsAliphatic = new FragmentInfo[4]
      {
        new FragmentInfo( Fragment.COOH, 2 ),
        new FragmentInfo( Fragment.CH, 3 ),
        new FragmentInfo( Fragment.CH2, 1 ),
        new FragmentInfo( Fragment.NH2, 2 ),
      };
      FragmentDistributions.AminoAcidsAliphatic2 = new FragmentInfo[5]
      {
        new FragmentInfo( Fragment.COOH, 1 ),
        new FragmentInfo( Fragment.CH, 2 ),
        new FragmentInfo( Fragment.CH2, 1 ),
        new FragmentInfo( Fragment.CH3, 2 ),
        new FragmentInfo( Fragment.NH2, 1 ),
      };
      // The counts are summed over the whole set of amino acids rather than describing one
      // molecule.
      FragmentDistributions.AminoAcids = new FragmentInfo[11]
      {
        new FragmentInfo( Fragment.COOH, 22 ),
        new FragmentInfo( Fragment.NH2, 23 ),
        new FragmentInfo( Fragment.CH, 22 ),
        new FragmentInfo( Fragment.CH2, 26 ),
        new FragmentInfo( Fragment.CH3, 9 ),
        // Arg
        new FragmentInfo( Fragment.NH, 4 ), // contribution of guanidino-group
        // Trp, Tyr
        new FragmentInfo( Fragment.OH, 2 ),
        new FragmentInfo( Fragment.Csp2sp2C, 6 ), // aromatic ring bridge
        new FragmentInfo( Fragment.HCsp2sp2CH, 5 ), // aromatic ring (CH)
        new FragmentInfo( Fragment.HCsp2sp2N, 2 ), // aromatic ring (N)
        // Peptide bonds
        new FragmentInfo( Fragment.CO, 2 ),
      };
      // Same entries and counts as AminoAcidsAliphatic2, but built as a separate array so the two
      // fields do not share instances.
      FragmentDistributions.LeuIle = new FragmentInfo[5]
      {
        new FragmentInfo( Fragment.COOH, 1 ),
        new FragmentInfo( Fragment.CH, 2 ),
        new FragmentInfo( Fragment.CH2, 1 ),
        new FragmentInfo( Fragment.CH3, 2 ),
        new FragmentInfo( Fragment.NH2, 1 ),
      };
    } // FragmentDistributions

  } // FragmentDistributions
} // Chemistry.Chemesis
