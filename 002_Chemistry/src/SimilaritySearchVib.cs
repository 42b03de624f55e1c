using System.ComponentModel;

namespace Chemistry
{
  public class SimilaritySearchVib : SimilaritySearchStdImp<VibrationalDescriptor>
  {
    /// <summary>
    /// Holds the user's settings; every descriptor created or already held gets them copied from
    /// here.
    /// </summary>
    private VibrationalDescriptor descriptorPrototype = new VibrationalDescriptor();

    public SimilaritySearchVib()
    {
    }

    /// <summary>
    /// New descriptors start from the prototype's settings so a setting changed earlier still
    /// applies to molecules read later.
    /// </summary>
    protected override VibrationalDescriptor CreateDescriptor()
    {
      VibrationalDescriptor result = new VibrationalDescriptor();
      result.CopySettingsFrom(descriptorPrototype);
      return result;
    }

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether halogens should be handled as unified atoms.
    /// </summary>
    [Category("Switches")]
    [Description("Indicates whether to use a unique atom type for all halogen atoms.")]
    public bool UseUnifiedHalogens
    {
      get
      {
        return descriptorPrototype.UseUnifiedHalogens;
      }
      set
      {
        descriptorPrototype.UseUnifiedHalogens = value;
        // Pushes the change at once so the current and reference descriptors never run on stale
        // settings.
        this.UpdateDescriptorSettings();
      }
    }

    /// <summary>
    /// Gets or sets the flag indicating whether to use 3d coordinates.
    /// </summary>
    [Description("Indicates whether to use 3D coordinates.")]
    [Category("Switches")]
    public bool Use3DCoordinates
    {
      get
      {
        return descriptorPrototype.Use3DCoordinates;
      }
      set
      {
        descriptorPrototype.Use3DCoordinates = value;
        this.UpdateDescriptorSettings();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating the percentage of weigthing molecular 3D information.
    /// </summary>
    [Description("The percentage of weigthing molecular 3D information.")]
    [Category("Parameters")]
    public double Weighting3D
    {
      get
      {
        return descriptorPrototype.Weighting3D;
      }
      set
      {
        descriptorPrototype.Weighting3D = value;
        this.UpdateDescriptorSettings();
      }
    }

    #endregion

    /// <summary>
    /// Reference descriptors are recomputed after the copy because their results were computed
    /// under the old settings; the molecule descriptor is only updated, as it is recomputed for
    /// each molecule anyway.
    /// </summary>
    private void UpdateDescriptorSettings()
    {
      if (this.MoleculeDescriptor != null)
      {
        this.MoleculeDescriptor.CopySettingsFrom(this.descriptorPrototype);
      }
      if (this.MoleculeDescriptorsRef != null)
      {
        for (int i = 0; i < this.MoleculeDescriptorsRef.Count; i++)
        {
          VibrationalDescriptor desc = this.MoleculeDescriptorsRef[i];
          desc.CopySettingsFrom(this.descriptorPrototype);
          desc.Calculate();
        }
      }
    }
  }
}
