using Base;

namespace Chemistry.Chemesis
{

  /// <summary>
  /// Used to pass fragment information to a constructor of the class FragmentDistribution.
  /// </summary>
  public class FragmentInfo
  {
    #region fields

    /// <summary>
    /// Frequency defaults to 0 when the single-argument constructor is used.
    /// </summary>
    private Fragment fragment = Fragment.None;
    private int frequency = 0;

    #endregion // fields

    /// <summary>
    /// Initializes a new instance of the <see cref="FragmentInfo"/> class.
    /// </summary>
    /// <param name="fragment">The fragment.</param>
    public FragmentInfo( Fragment fragment )
    {
      this.fragment = fragment;
    } // FragmentInfo

    /// <summary>
    /// Initializes a new instance of the <see cref="FragmentInfo"/> class.
    /// </summary>
    /// <param name="fragment">The fragment.</param>
    /// <param name="frequency">The frequency.</param>
    public FragmentInfo( Fragment fragment, int frequency )
    {
      this.fragment = fragment;
      this.frequency = frequency;
    } // FragmentInfo

    /// <summary>
    /// Initializes a new instance of the <see cref="FragmentInfo"/> class.
    /// </summary>
    /// <param name="toCopy">The instance to be copied from.</param>
    protected FragmentInfo( FragmentInfo toCopy )
    {
      // Copy constructor used by Clone. Both fields are value types, so the copy shares no state
      // with the source.
      this.fragment = toCopy.fragment;
      this.frequency = toCopy.frequency;
    } // FragmentInfo

    #region properties

    /// <summary>
    /// Gets a value indicating the chemical fragment.
    /// </summary>
    public Fragment Fragment
    {
      get { return this.fragment; }
    } // Fragment

    /// <summary>
    /// Gets the frequency.
    /// </summary>
    public int Frequency
    {
      get { return this.frequency; }
    } // Frequency

    #endregion // properties

    /// <summary>
    /// Creates a clone of the instance.
    /// </summary>
    /// <returns>The cloned instance.</returns>
    public FragmentInfo Clone()
    {
      return new FragmentInfo( this );
    } // Clone

    #region class operations

    /// <summary>
    /// Returns the number of non-hydrogen atoms of a chemical fragment.
    /// </summary>
    /// <param name="fragment">A value of type Fragment.</param>
    /// <returns>The number of non-hydrogen atoms.</returns>
    public static int GetCountNonHydrogenAtoms( Fragment fragment )
    {
      // Counts only heavy atoms, so fragments made of one heavy atom plus hydrogens give 1. None
      // gives 0, and any other fragment value throws NotImplementedException, so a new Fragment
      // member must be added here before it can be used in a distribution.
      switch (fragment)
      {
        case Fragment.CH3:
          return 1;
        case Fragment.CH2:
          return 1;
        case Fragment.CH:
          return 1;
        case Fragment.C:
          return 1;
        case Fragment.NH2:
          return 1;
        case Fragment.NH:
          return 1;
        case Fragment.N:
          return 1;
        case Fragment.OH:
          return 1;
        case Fragment.O:
          return 1;
        case Fragment.HCO:
          // The fragments that contain several carbon, nitrogen or oxygen atoms count each of
          // those atoms.
          return 2;
        case Fragment.CO:
          return 2;
        case Fragment.COOH:
          return 3;
        case Fragment.COO:
          return 3;
        case Fragment.HCsp2sp2CH:
          return 2;
        case Fragment.HCsp2sp2N:
          return 2;
        case Fragment.Csp2sp2C:
          return 2;
        case Fragment.None:
          return 0;
        default:
          throw new System.NotImplementedException( "FragmentInfo.GetCountNonHydrogenAtoms: " +
                                                    "The number of nonhydrogen atoms is not available for the specified chemical fragment: " + fragment.ToString() );
      } // switch
    } // GetCountNonHydrogenAtoms
    
    /// <summary>
    /// Returns the sum of all fragment frequencies.
    /// </summary>
    /// <param name="fragmentInfos">An array of instances of FragmentInfo.</param>
    /// <returns>The sum of all fragment frequencies.</returns>
    public static int GetSumFrequencies( FragmentInfo[] fragmentInfos )
    {
      // Only the array is checked for null; a null element throws NullReferenceException. An empty
      // array returns 0.
      if (fragmentInfos == null) throw new System.ArgumentNullException( "fragmentInfos" );
      int N = 0;
      for (int i = 0; i < fragmentInfos.Length; i++)
        N += fragmentInfos[i].frequency;
      return N;
    } // GetSumFrequencies

    #endregion // class operations

  } // FragmentInfo

} // Chemistry.Chemesis
