using System;
using System.ComponentModel;
using System.Drawing;
using static Chemistry.PeriodicTable;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// Defines a peptide shape in Euclidean 3-space.
    /// This is an <see cref="MolecularShape3D"/> with peptide rendering options.
    /// </summary>
    public class PeptideShape3D : MolecularShape3D
    {
        /// <summary>
        /// Specifies the type of residue label currently rendered.
        /// </summary>
        private ResidueLabel residueLabels = ResidueLabel.None;
        /// <summary>
        /// Specifies the color used to render residue labels.
        /// </summary>
        private Color residueLabelsColor = Color.Teal;
        /// <summary>
        /// Indicates whether to render the center of the active site.
        /// </summary>
        private bool showActiveSiteCenter = true;
        /// <summary>
        /// The center of the active site to render.
        /// </summary>
        private Point3D activeSiteCenter = new Point3D();
        /// <summary>
        /// Defines the color used to highlight the active site.
        /// </summary>
        private Color activeSiteColor = Color.FromArgb(64, Color.Violet);
        /// <summary>
        /// Defines the current peptide rendering method.
        /// </summary>
        private PeptideRendering peptideRendering = PeptideRendering.None;
        /// <summary>
        /// Defines the color used to render the protein backbone.
        /// </summary>
        private Color backboneColor = Color.FromArgb(96, Color.Yellow);

        /// <summary>
        /// Creates a new shape for the specified peptide.
        /// </summary>
        public PeptideShape3D(Peptide peptide) : base(peptide) { }

        #region Property handlers

        /// <summary>
        /// Gets the associated peptide.
        /// </summary>
        [Browsable(false)]
        public Peptide Peptide
        {
            get { return Molecule as Peptide; }
        }

        /// <summary>
        /// Gets or set the peptide rendering method.
        /// </summary>
        [Category("Rendering")]
        [Description("The rendering method specific for peptides.")]
        public PeptideRendering PeptideRendering
        {
            get { return peptideRendering; }
            set {
                if (peptideRendering != value)
                {
                    peptideRendering = value;
                    OnPropertyChanged();
                } }
        }

        /// <summary>
        /// Gets or sets the type of residue labels to render.
        /// </summary>
        [Category("Labels")]
        [Description("The type of residue labels to render.")]
        public ResidueLabel ResidueLabels
        {
            get { return residueLabels; }
            set {
                if (residueLabels != value)
                {
                    residueLabels = value;
                    OnPropertyChanged();
                } }
        }

        /// <summary>
        /// Gets or sets the color used to display residue labels.
        /// </summary>
        [Category("Labels")]
        [Description("The color used to display residue labels.")]
        public Color ResidueLabelsColor
        {
            get { return residueLabelsColor; }
            set {
                if (residueLabelsColor != value)
                {
                    residueLabelsColor = value;
                    OnPropertyChanged();
                } }
        }

        /// <summary>
        /// Gets or sets a values indicating whether to display the center of the active site.
        /// </summary>
        [Category("Visibility")]
        [Description("Indicates whether to display the center of the active site.")]
        public bool ShowActiveSiteCenter
        {
            get { return showActiveSiteCenter; }
            set {
                if (showActiveSiteCenter != value)
                {
                    showActiveSiteCenter = value;
                    OnPropertyChanged();
                } }
        }

        #endregion

        #region Method handlers

        /// <summary>
        /// Performs preparation necessary before attempting rendering this shape in a 3D graphics space.
        /// </summary>
        protected override void DoPrepareRendering(Graphics3D graphics)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            base.DoPrepareRendering(graphics);

            // Projects the center of the active site onto screen space (if defined).
            if (Peptide.ActiveSite != null && showActiveSiteCenter)
            {
                // The active site center is copied into the shape's own point, so projection does
                // not alter the peptide's data.
                activeSiteCenter.Set(Peptide.ActiveSite.Center);
                graphics.Viewer.DoProjection(activeSiteCenter);
            }
        }

        /// <summary>
        /// Performs rendering of this shape in a 3D space.
        /// </summary>
        protected override void DoRendering(Graphics3D graphics)
        {
            base.DoRendering(graphics);
            if (Visible)
            {
                // Render the protein backbone of the peptide.
                DoBackboneRendering(graphics);

                // Renders the center of the active site of the peptide (if defined).
                DoActiveSiteCenterRendering(graphics);

                // Renders the active site of the peptide (if defined).
                DoActiveSiteRendering(graphics);

                // Renders residue labels for the peptide (if applicable).
                DoResidueLabelRendering(graphics);

                // Renders highlighted amino acids for the peptide.
                DoHighlightedAminoAcidRendering(graphics);
            }
        }

        /// <summary>
        /// Performs rendering of the peptide active site (if defined).
        /// </summary>
        private void DoActiveSiteRendering(Graphics3D graphics)
        {
            if (Peptide.ActiveSite != null && peptideRendering == PeptideRendering.ActiveSite)
            {
                graphics.BeginDraw();
                ActiveSite activeSite = Peptide.ActiveSite;
                for (int i = 0; i < activeSite.CountAtoms; i++)
                {
                    // Check whether hydrogen atoms are to be considered.
                    Atom atom1 = activeSite.GetAtom(i);
                    // An atom is drawn only when hydrogens are shown or it is not hydrogen.
                    bool isVisible = ShowHydrogens || !(atom1.Element == Element.H);
                    if (isVisible)
                    {
                        // An atom stays marginal when none of its bonds joins a visible atom
                        // marked as target; such atoms get a filled circle instead of bond
                        // selections.
                        bool isMarginal = true;
                        for (int j = 0; j < atom1.CountBonds; j++)
                        {
                            // Check whether the connected atom is part of the active site.
                            Atom atom2 = atom1.GetConnectedAtom(j);
                            // Only neighbours carrying the Target marker count as part of the
                            // active site here.
                            if (atom2.HasMark(AtomMarkers.Target))
                            {
                                // Check whether hydrogen atoms are to be considered.
                                bool isVisibleConnected = ShowHydrogens || !(atom2.Element == Element.H);
                                if (isVisibleConnected)
                                {
                                    isMarginal = false;
                                    // Bonds between two active-site atoms are drawn once from each
                                    // end, since both atoms are visited.
                                    graphics.DrawSelection(atom1, atom2, activeSiteColor, 8);
                                }
                            }
                        }

                        // Is this a marginal atom of the active site?
                        if (isMarginal) graphics.FillCircle(atom1, activeSiteColor, 4);
                    }
                }
                graphics.EndDraw();
            }
        }

        /// <summary>
        /// Performs rendering of the peptide active site center (if defined).
        /// </summary>
        private void DoActiveSiteCenterRendering(Graphics3D graphics)
        {
            if (Peptide.ActiveSite != null && showActiveSiteCenter)
            {
                graphics.BeginDraw();
                graphics.DrawSelection(activeSiteCenter, Color.Aquamarine, 5);
                graphics.EndDraw();
            }
        }

        /// <summary>
        /// Performs rendering of the peptide protein backbone.
        /// </summary>
        private void DoBackboneRendering(Graphics3D graphics)
        {
            if (peptideRendering == PeptideRendering.Backbone)
            {
                // Each residue will be tested for valid connections and rendered accordingly.
                // We need the previous residue in order to create the CO-N connection.
                graphics.BeginDraw();
                // The previous residue is kept so the peptide bond from its carboxyl C to the next
                // amino N can be drawn; the first residue has none.
                AminoAcid previousResidue = null;
                for (int i = 0; i < Peptide.CountAminoAcids; i++)
                {
                    AminoAcid residue = Peptide[i];
                    if (previousResidue != null)
                    {
                        // CO-N connection.
                        if (!previousResidue.CarboxyC.HasMark(AtomMarkers.Hidden) &&
                            !residue.AminoN.HasMark(AtomMarkers.Hidden))
                            graphics.DrawSelection(previousResidue.CarboxyC, residue.AminoN, backboneColor, 8);
                    }
                    if (!residue.AminoN.HasMark(AtomMarkers.Hidden) && !residue.AlphaC.HasMark(AtomMarkers.Hidden))
                        graphics.DrawSelection(residue.AminoN, residue.AlphaC, backboneColor, 8);
                    if (!residue.AlphaC.HasMark(AtomMarkers.Hidden) && !residue.CarboxyC.HasMark(AtomMarkers.Hidden))
                        graphics.DrawSelection(residue.AlphaC, residue.CarboxyC, backboneColor, 8);
                    previousResidue = residue;
                }
                graphics.EndDraw();
            }
        }

        /// <summary>
        /// Performs rendering of peptide residue labels (if defined).
        /// </summary>
        private void DoResidueLabelRendering(Graphics3D graphics)
        {
            // Check whether labels are to be rendered.
            if (residueLabels != ResidueLabel.None)
            {
                graphics.BeginDraw();
                for (int i = 0; i < Peptide.CountAminoAcids; i++)
                {
                    // Render the labels for this amino acid.
                    AminoAcid aminoAcid = Peptide[i];
                    Atom alphaC = aminoAcid.AlphaC;
                    // Labels are anchored at the alpha carbon and skipped when that atom is
                    // hidden.
                    if (!alphaC.HasMark(AtomMarkers.Hidden))
                    {
                        // Decide on the color to use.
                        Color labelColor = (ColorMode == ColorMode.Residue ?
                            GetAtomColor(alphaC) : residueLabelsColor);

                        // Draw the label.
                        switch (residueLabels)
                        {
                            case ResidueLabel.Name: graphics.DrawText(alphaC, labelColor,
                                AminoAcid.GetThreeLetterCode(aminoAcid.AminoAcidCode)); break;
                            case ResidueLabel.Sequence: graphics.DrawText(alphaC,
                                labelColor, aminoAcid.Id.ToString()); break;
                            case ResidueLabel.NameAndSequence: graphics.DrawText(alphaC,
                                labelColor, aminoAcid.PdbCode); break;
                        }
                    }
                }
                graphics.EndDraw();
            }
        }

        /// <summary>
        /// Performs rendering of the amino acid highlighted from 2D peptide analyisis.
        /// </summary>
        private void DoHighLightedAminoAcidRendering(Graphics3D graphics, AminoAcid aminoAcid)
        {
            bool renderLabel = false;
            graphics.BeginDraw();
            for (int i = 0; i < aminoAcid.CountBonds; i++)
            {
                // Check whether an atoms of the bond has to be rendered.
                Bond bond = aminoAcid.GetBond(i);
                Atom atom1 = bond.AtomA, atom2 = bond.AtomB;
                // With hydrogens hidden, any bond to a hydrogen is skipped entirely.
                bool isVisible = (ShowHydrogens || (atom1.Element != Element.H && atom2.Element != Element.H));
                if (isVisible)
                {
                    // Check whether both atoms of the bond are independently visible.
                    if (!atom1.HasMark(AtomMarkers.Hidden) && atom1.HasMark(AtomMarkers.Highlighted) &&
                        !atom2.HasMark(AtomMarkers.Hidden) && atom2.HasMark(AtomMarkers.Highlighted))
                    {
                        // Determine the colors to use, taking care of the current coloring mode.
                        Color colorA = GetAtomColor(atom1), colorB = GetAtomColor(atom2);

                        // Draw the bond.
                        graphics.DrawStick(atom1, atom2, colorA, colorB, StickWidth);
                        renderLabel = true;
                    }
                }
            }

            // Render the label of the amino acid (only when at least one highlighted bond was drawn).
            if (renderLabel)
            {
                // The label is drawn once per amino acid, after its bonds, and only if at least
                // one bond was drawn.
                graphics.DrawText(aminoAcid.AlphaC, residueLabelsColor, aminoAcid.PdbCode);
            }
            graphics.EndDraw();
        }

        /// <summary>
        /// Performs rendering of all amino acids highlighted from 2D peptide analyisis.
        /// </summary>
        private void DoHighlightedAminoAcidRendering(Graphics3D graphics)
        {
            // Should any amino acids be highlighted?
            for (int i = 0; i < Peptide.CountAminoAcids; i++)
            {
                // Every residue is visited on each render; residues with no highlighted bond draw
                // nothing but still open and close a draw block.
                AminoAcid aminoAcid = Peptide[i];
                DoHighLightedAminoAcidRendering(graphics, aminoAcid);
            }
        }

        /// <summary>
        /// Gets the color used to depict the specified atom in a 3D environment.
        /// </summary>
        protected override Color GetAtomColor(Atom atom)
        {
            if (atom == null) throw new ArgumentNullException("atom");

            // Specific peptide coloring as defined by amino acid residue.
            switch (ColorMode)
            {
                // Ghost-marked atoms take the ghost color before any residue lookup; otherwise the
                // residue index selects the peptide residue and its code indexes the color table.
                case ColorMode.Residue: return (atom.HasMark(AtomMarkers.Ghost) ? GhostColor :
                    AminoAcidColor[(int)Peptide[atom.ResidueIndex].AminoAcidCode]);
                default: return base.GetAtomColor(atom);
            }
        }

        /// <summary>
        /// Defines the color spectrum commonly used to discrimate between amino acids.
        /// </summary>
        static Color[] AminoAcidColor = new Color[] {
            Color.LightGray,         // Unspecified
            Color.Brown,             // Alanine
            Color.White,             // Arginine
            Color.LightSeaGreen,     // Aspargine
            Color.DarkSeaGreen,      // Aspartate
            Color.DarkGray,          // Cysteine
            Color.Navy,              // Glutamate
            Color.Orange,            // Glutamine
            Color.DarkGreen,         // Glycine
            Color.Beige,             // Histidine
            Color.Turquoise,         // Isoleucine
            Color.DarkTurquoise,     // Leucine
            Color.SkyBlue,           // Lysine
            Color.DeepSkyBlue,       // Methionine
            Color.DeepPink,          // Phenylalanine
            Color.MediumSlateBlue,   // Proline
            Color.Yellow,            // Serine
            Color.Khaki,             // Threonine
            Color.Red,               // Tryptophan
            Color.DarkRed,           // Tyrosine
            Color.GhostWhite,        // Valine
            Color.Black              // Any
        };
        #endregion
    }
}
