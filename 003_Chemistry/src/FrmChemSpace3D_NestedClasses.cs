/*
 * Nested helpers for the 3D chemistry form: two plain records that hold test inputs, an adapter
 * that exposes the form as IMolecularMechanics, an enum of status fields and a directory for
 * tests. The adapter holds no state of its own. Each call is forwarded to the form's molecular
 * editor, to the editor's current molecular system or to one of the form's Compute methods.
 * Cancelling an optimization only sets a flag on the form.
 */
using System;
using System.Windows.Forms;
using Space3D;
using Chemistry;

namespace Chemistry
{
    public partial class FrmChemSpace3D : Form, IMolecularMechanics
    {

        /// <summary>
        /// Pairs a structure file path with the number of mappings expected for that structure.
        /// </summary>
        internal class StructureMappingTest
        {
            internal string PathStructure;
            internal int CountExpectedMappings;

            internal StructureMappingTest(string pathStructure, int countExpectedMappings)
            {
                PathStructure = pathStructure;
                CountExpectedMappings = countExpectedMappings;
            }
        }

        /// <summary>
        /// Pairs a structure file path with a SMILES substructure and an atom id within the
        /// structure.
        /// </summary>
        internal class SubStructureMappingTest
        {
            internal string PathStructure;
            internal string SmilesSubStructure;
            internal int AtomIdStructure;

            internal SubStructureMappingTest(string pathStructure, string smilesSubStructure, int atomIdStructure)
            {
                PathStructure = pathStructure;
                SmilesSubStructure = smilesSubStructure;
                AtomIdStructure = atomIdStructure;
            }
        }

        public class ChemSpace3DMolecularMechanics : IMolecularMechanics
        {
            private FrmChemSpace3D chemSpace3D = null;

            /// <summary>
            /// A null form is rejected here, so every other member can use chemSpace3D without
            /// checking it.
            /// </summary>
            public ChemSpace3DMolecularMechanics(FrmChemSpace3D chemSpace3D)
            {
                if (chemSpace3D == null)
                    throw new ArgumentNullException(nameof(chemSpace3D));
                this.chemSpace3D = chemSpace3D;
            }

            /// <summary>
            /// The model is read from the editor on each access, so callers get whatever model the
            /// editor holds at that moment.
            /// </summary>
            public MolecularModel MolecularModel
            {
                get
                {
                    return chemSpace3D.molecularEditor.MolecularModel;
                }
            }

            public void BeginOptimization(bool multiple)
            {
            }

            /// <summary>
            /// This only sets the form's optimizationCanceled flag and stops nothing by itself.
            /// </summary>
            public void CancelOptimization()
            {
                chemSpace3D.optimizationCanceled = true;
            }

            public bool DoOptimization()
            {
                return chemSpace3D.ComputeGeometryOptimization();
            }

            public void EndOptimization(bool multiple)
            {
            }

            public double CalcSinglePoint()
            {
                return chemSpace3D.molecularEditor.CalcSinglePoint();
            }

            public double CalcEnergy()
            {
                return chemSpace3D.molecularEditor.CalcEnergy();
            }

            public double CalcRmsGradient()
            {
                return chemSpace3D.molecularEditor.CalcRmsGradient();
            }

            /// <summary>
            /// The editor is refreshed before any case runs, including the ones that compute
            /// nothing. SinglePoint and CalcPotentialEnergy both call ComputeSinglePoint.
            /// CalcRmsGradient, and any value not listed, does nothing after the refresh.
            /// </summary>
            public void Perform(MolecularMechanicsCalculation calculation)
            {
                chemSpace3D.molecularEditor.Refresh();
                switch (calculation)
                {
                    case MolecularMechanicsCalculation.TotalEnergy:
                        chemSpace3D.ComputeTotalEnergy();
                        break;
                    case MolecularMechanicsCalculation.InterMolecularEnergy:
                        chemSpace3D.ComputeInterMolecularEnergy();
                        break;
                    case MolecularMechanicsCalculation.LigandTargetEnergy:
                        chemSpace3D.ComputeLigandTargetEnergy();
                        break;
                    case MolecularMechanicsCalculation.SinglePoint:
                        chemSpace3D.ComputeSinglePoint();
                        break;
                    case MolecularMechanicsCalculation.CalcPotentialEnergy:
                        chemSpace3D.ComputeSinglePoint();
                        break;
                    case MolecularMechanicsCalculation.CalcRmsGradient:
                        break;
                }
            }

            public double[] GetCartesianCoordinates()
            {
                return chemSpace3D.molecularEditor.MolecularModel.MolecularSystem.GetCartesianCoordinates();
            }

            /// <summary>
            /// After the new Cartesian coordinates are set, CartesianToInternal derives the
            /// internal coordinates from them.
            /// </summary>
            public void SetCartesianCoordinates(double[] xyz)
            {
                chemSpace3D.molecularEditor.MolecularModel.MolecularSystem.SetCartesianCoordinates(xyz);
                chemSpace3D.molecularEditor.MolecularModel.MolecularSystem.CartesianToInternal();
            }

        }

        /// <summary>
        /// The explicit values fix each field's integer as 0 to 4.
        /// </summary>
        internal enum StatusField
        {
            Action = 0,
            ResultA = 1,
            ResultB = 2,
            ResultC = 3,
            Method = 4,
        }

        /// <summary>
        /// An absolute Windows path; the escaped backslashes are single separators.
        /// </summary>
        private static string testDirectory = "C:\\Chemistry\\ChemSpace\\Tests";

    }

}
