/*
 * Adds SD data items to the MOL reader and writer. When ProcessAssociatedData is set, DoAppend
 * writes each Properties entry as a "> <key>" line, a value line and a blank line before $$$$, and
 * DoNext reads such entries back into Properties.
 */
using System;
using Base;

namespace Chemistry
{
    public class SdfFile : MolFile
    {
        #region Construction

        #region Construction Services

        public SdfFile(string path)
            : base(path)
        { }

        #endregion

        #endregion

        #region Properties

        public static string FileFilter
        {
            get { return "MDL SD-file (*.sdf; *.sd)|*.sdf; *.sd"; }
        }
        public override ChemicalFileFormat ChemicalFileFormat
        {
            get { return ChemicalFileFormat.Sdf; }
        }

        /// <summary>
        /// Only DoAppend and DoNext use it; the inherited system-level DoLoad and DoSave neither
        /// read nor write data items.
        /// </summary>
        public bool ProcessAssociatedData
        {
            get { return processAssociatedData; }
            set { processAssociatedData = value; }
        }

        #endregion

        #region Operations

        protected override void DoAppend(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            DoSave(molecule);

            if (processAssociatedData && molecule.Properties.Count > 0)
            {
                foreach (var pair in molecule.Properties)
                {
                    OutStream.WriteLine("> <" + pair.Key +">");
                    OutStream.WriteLine(pair.Value);
                    OutStream.WriteLine("");
                }
            }

            OutStream.WriteLine("$$$$");
        }

        protected override bool DoNext(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule"); 

            if (!InStream.EndOfStream)
            {
                DoLoad(molecule);
                // Clearing lets a reused molecule hold only the current record's data.
                molecule.Properties.Clear();

                while (!InStream.EndOfStream)
                {
                    string line = InStream.ReadLine();

                    if (processAssociatedData)
                    {
                        // For "> <MW>" (length 6), Substring(3, 2) gives "MW", dropping the final
                        // character; only the single line after the header is taken as the value.
                        if (line.Length > 4)
                        {
                            if (line[0] == '>' && line[1] == ' ' && line[2] == '<')
                            {
                                string key = line.Substring(3, line.Length - 4);
                                string value = InStream.ReadLine();

                                molecule.Properties.Add(key, value);
                            }
                        }
                    }

                    if (string.Compare(line, "$$$$") == 0)
                    {
                        break;
                    }
                }

                return true;
            }
            return false;
        }

        #endregion

        #region Attributes

        private bool processAssociatedData = false;

        #endregion
    }
}
