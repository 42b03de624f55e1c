/*
 * Wraps one chemistry model object in a WinForms tree node, together with its node type, subtype
 * and four state icons. The Type passed to the constructor decides which typed property may be
 * used. Each typed getter or setter first calls Check, which throws on a mismatch, and then reads
 * or writes the one shared modelObject field. NodeState swaps the icon among the four stored
 * indices, Enabled greys the label, and CalcText builds the label text.
 */
using Space3D;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Chemistry {
    // ===================
    // MODEL TREE NODE (MODULE 3D)
    // ===================

    internal class ModelTreeNode : TreeNode {
        // Classifiers.
        internal enum Type { MolecularModels, MolecularSystem, Molecule, MolecularShape, MolecularSurface, MolecularSurfaceShape, MolecularCalculator, AtomicCalculator, ForceField, EnergyMinimizer, Residues, Residue, ActiveSite, Ring }
        /// <summary>
        /// The order of these members matches the slots of imageIndex, so (int)state is used
        /// directly as the array index.
        /// </summary>
        internal enum State { Normal, Selected, Grayed, Highlighted }
        internal enum SubType { None, Molecule, Solvent, Ligand, Target, Peptide, Reference }

        // Variables.
        private Type nodeType = Type.MolecularModels;
        private SubType nodeSubType = SubType.None;
        private State nodeState = State.Normal;

        /// <summary>
        /// Backing store shared by every typed property below; ModelObject returns it without any
        /// type check, and it stays null until a setter runs.
        /// </summary>
        private object modelObject = null;
        /// <summary>
        /// Stays -1 per slot only until a constructor overwrites all four slots.
        /// </summary>
        private int[] imageIndex = new int[] { -1, -1, -1, -1 }; // Normal, Selected, Grayed, Highlighted.
        private bool enabled = true;

        // Treenode model object.
        internal ModelTreeNode(Type nodeType, SubType nodeSubType, string classifier, int imageIndex, int imageIndexSelected, int imageIndexGrayed, int imageIndexHighlighted) : base(classifier, imageIndex, imageIndexSelected) {
            this.nodeType = nodeType;
            this.nodeSubType = nodeSubType;

            // The base constructor receives only the normal and selected indices; the grayed and
            // highlighted indices are used only once NodeState changes.
            this.imageIndex[0] = imageIndex;
            this.imageIndex[1] = imageIndexSelected;
            this.imageIndex[2] = imageIndexGrayed;
            this.imageIndex[3] = imageIndexHighlighted;
        }

        // Treenode model object.
        internal ModelTreeNode(Type nodeType, SubType nodeSubType, string classifier, string name, int imageIndex, int imageIndexSelected, int imageIndexGrayed, int imageIndexHighlighted) : base(CalcText(classifier, name), imageIndex, imageIndexSelected) {
            this.nodeType = nodeType;
            this.nodeSubType = nodeSubType;

            this.imageIndex[0] = imageIndex;
            this.imageIndex[1] = imageIndexSelected;
            this.imageIndex[2] = imageIndexGrayed;
            this.imageIndex[3] = imageIndexHighlighted;
        }

        // Treeview node is enabled or not.
        internal bool Enabled {
            get { return enabled; }

            set {
                enabled = value;

                // This setter only changes the text colour; nothing in this class stops a disabled
                // node from being selected or having its model object set.
                ForeColor = enabled ? Color.Black : Color.Gray;
            }
        }

        internal Type NodeType {
            get { return nodeType; }
        }

        internal State NodeState {
            get { return nodeState; }

            set {
                // Since nodeState starts as Normal, assigning Normal before any other state does
                // nothing, and the icons passed to the base constructor stay in place.
                if (nodeState != value) {
                    nodeState = value;

                    // Both properties get the same index, so after any state change the selected
                    // icon matches the state icon. For example, Highlighted shows the index from
                    // slot 3 whether or not the node is selected.
                    ImageIndex = imageIndex[(int)nodeState];
                    SelectedImageIndex = imageIndex[(int)nodeState];
                }
            }
        }

        internal object ModelObject {
            get { return modelObject; }
        }

        internal MolecularSystem MolecularSystem {
            get {
                // The type check runs before reads too, so reading a property that does not match
                // the node's Type throws instead of returning null.
                Check(Type.MolecularSystem);

                // Because of the as cast, this returns null when no object has been stored yet.
                return modelObject as MolecularSystem;
            }

            set {
                Check(Type.MolecularSystem);

                modelObject = value;
            }
        }

        internal Molecule Molecule {
            get {
                Check(Type.Molecule);

                return modelObject as Molecule;
            }

            set {
                Check(Type.Molecule);

                modelObject = value;
            }
        }

        internal MolecularShape3D MolecularShape {
            get {
                Check(Type.MolecularShape);

                return modelObject as MolecularShape3D;
            }

            set {
                Check(Type.MolecularShape);

                modelObject = value;
            }
        }

        internal MolecularSurface MolecularSurface {
            get {
                Check(Type.MolecularSurface);

                return modelObject as MolecularSurface;
            }

            set {
                Check(Type.MolecularSurface);

                modelObject = value;
            }
        }

        internal MolecularSurfaceShape MolecularSurfaceShape {
            get {
                Check(Type.MolecularSurfaceShape);

                return modelObject as MolecularSurfaceShape;
            }

            set {
                Check(Type.MolecularSurfaceShape);

                modelObject = value;
            }
        }

        internal MolecularCalculator<double> MolecularCalculator {
            get {
                Check(Type.MolecularCalculator);

                return modelObject as MolecularCalculator<double>;
            }

            set {
                Check(Type.MolecularCalculator);

                modelObject = value;
            }
        }

        internal ForceField ForceField {
            get {
                Check(Type.ForceField);

                return modelObject as ForceField;
            }

            set {
                Check(Type.ForceField);

                modelObject = value;
            }
        }

        /// <summary>
        /// This property is guarded by Type.Residue, so a node must be created with Residue to hold
        /// an amino acid.
        /// </summary>
        internal AminoAcid AminoAcid {
            get {
                Check(Type.Residue);

                return modelObject as AminoAcid;
            }

            set {
                Check(Type.Residue);

                modelObject = value;
            }
        }

        internal ActiveSite ActiveSite {
            get {
                Check(Type.ActiveSite);

                return modelObject as ActiveSite;
            }

            set {
                Check(Type.ActiveSite);

                modelObject = value;
            }
        }

        internal EnergyMinimizer EnergyMinimizer {
            get {
                Check(Type.EnergyMinimizer);

                return modelObject as EnergyMinimizer;
            }

            set {
                Check(Type.EnergyMinimizer);

                modelObject = value;
            }
        }

        internal Ring Ring {
            get {
                Check(Type.Ring);

                return modelObject as Ring;
            }

            set {
                Check(Type.Ring);

                modelObject = value;
            }
        }

        private void Check(Type nodeType) {
            // The message reports the node's actual type, not the type that was requested.
            if (this.nodeType != nodeType) throw new Exception("ModelTreeNode.Check: Treenode is not of type: " + this.nodeType);
        }

        public static string CalcText(string classifier, string name) {
            // If classifier is null, empty or whitespace, the label is just the name: ("  ",
            // "Water") gives "Water", and ("Molecule", "Water") gives "Molecule Water".
            return string.IsNullOrWhiteSpace(classifier) ? name : classifier + " " + name;
        }
    }
}
