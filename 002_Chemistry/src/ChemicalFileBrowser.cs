using System;
using System.Collections.Generic;
using Chemistry;
using Base;
using Space3D;

namespace Chemistry {
    /// <summary>
    /// It enumerates all molecules stored in a single file.
    /// </summary>
    public class ChemicalFileBrowser : IMoleculeEnumerator {

        #region Constructors and Destructor

        /// <summary>
        /// Creates a new chemical file browser.
        /// </summary>
        /// <param name="path">A path to a chemical file. Must be non-null and no empty.</param>
        public ChemicalFileBrowser(string path) {
            // Whitespace-only paths are rejected here too, so a bad path fails at construction
            // rather than later when the file is opened.
            if (String.IsNullOrWhiteSpace(path)) throw new ArgumentException("Invalid file path", "path");
            this.path = path;
        }

        /// <summary>
        /// Creates a new chemical file browser.
        /// </summary>
        /// <param name="path">A path to a chemical file. Must be non-null and no empty.</param>
        /// <param name="processAssociatedData">Whether associated data of SDF files is processed.</param>
        public ChemicalFileBrowser(string path, bool processAssociatedData) {
            if (String.IsNullOrWhiteSpace(path)) throw new ArgumentException("Invalid file path", "path");
            this.path = path;
            this.processAssociatedData = processAssociatedData;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closing an unopened browser does nothing; after Close, MoveNext returns false until Open
        /// is called again.
        /// </summary>
        public void Close() {
            CloseChemicalFile();
        }

        public void Open() {
            OpenChemicalFile();
        }

        /// <summary>
        /// Reopening the file is the only way to rewind, because the chemical file is read forward
        /// only.
        /// </summary>
        public void Reset() {
            CloseChemicalFile();
            OpenChemicalFile();
        }

        private void CloseChemicalFile() {
            if (chemicalFile != null) {
                chemicalFile.Close();
                chemicalFile = null;
            }
        }

        /// <summary>
        /// Any file that is already open is closed first, so calling Open twice does not leak a
        /// handle.
        /// </summary>
        private void OpenChemicalFile() {
            if (chemicalFile != null) chemicalFile.Close();
            chemicalFile = ChemicalFile.CreateChemicalFile(path);
            if (chemicalFile == null) throw new InvalidOperationException("ChemicalFileBrowser.OpenChemicalFile: Chemical file type is invalid or not supported: " + path);
            // The associated-data flag must be set before Open, because it only affects SDF files
            // and is applied while reading.
            if (chemicalFile is SdfFile) (chemicalFile as SdfFile).ProcessAssociatedData = processAssociatedData;
            chemicalFile.Open(ChemicalObjectStore.OpenMode.Browse);
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Indicates how much progress this enumerator made in the enumeration process.
        /// </summary>
        public double Progress {
            get { 
                return (chemicalFile != null) ? chemicalFile.RelativePosition : 0;
            }
        }

        public Molecule Current {
            get { return molecule; }
        }

        #endregion

        #region Methods from IMoleculeEnumerator

        /// <summary>
        /// Each step reads into a new Molecule, so a caller may keep Current (the searches rank it).
        /// </summary>
        public bool MoveNext() {
            if (chemicalFile != null) {
                molecule = new Molecule();
                return chemicalFile.Next(molecule); }
            else return false;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Fields

        string path = String.Empty;
        ChemicalFile chemicalFile = null;
        bool processAssociatedData = false;
        Molecule molecule = new Molecule();

        #endregion
    }

    /// <summary>
    /// This class can enumerate a certain number of chemical files, each with several molecules.
    /// </summary>
    public class MultiChemicalFileBrowser : IMoleculeEnumerator {

        #region Constructors and Destructor

        /// <summary>
        /// Creates a new multi chemical file browser.
        /// </summary>
        /// <param name="paths">An array of file paths to chemical files. Must be non-null. Each contained
        /// path must be a valid path.</param>
        public MultiChemicalFileBrowser(string[] paths) {
            if (paths == null) throw new ArgumentNullException("paths");
            // Paths are checked here, so one blank entry makes the whole constructor throw before
            // any file is opened.
            for (int i = 0; i < paths.Length; i++) chemicalFileBrowsers.Add(new ChemicalFileBrowser(paths[i]));
        }

        /// <summary>
        /// Creates a new multi chemical file browser.
        /// </summary>
        /// <param name="paths">An array of file paths to chemical files. Must be non-null. Each contained
        /// path must be a valid path.</param>
        /// <param name="processAssociatedData">Whether associated data of SDF files is processed.</param>
        public MultiChemicalFileBrowser(string[] paths, bool processAssociatedData) {
            if (paths == null) throw new ArgumentNullException("paths");
            for (int i = 0; i < paths.Length; i++) chemicalFileBrowsers.Add(new ChemicalFileBrowser(paths[i], processAssociatedData));
        }

        #endregion

        #region Methods

        public void Close() {
            for (int i = 0; i < chemicalFileBrowsers.Count; i++) chemicalFileBrowsers[i].Close();
        }

        /// <summary>
        /// Only the first file is opened; each later file is opened by MoveNext when the one before
        /// it runs out.
        /// </summary>
        public void Open() {
            browserIndex = 0;
            if (chemicalFileBrowsers.Count > 0) chemicalFileBrowsers[0].Open();
        }

        public void Reset() {
            Close(); Open();
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// This returns null once every file has been consumed or when the list is empty, and
        /// Progress, Current and MoveNext all treat that as the end.
        /// </summary>
        private ChemicalFileBrowser CurrentBrowser {
            get { return (chemicalFileBrowsers.Count > 0 && browserIndex < chemicalFileBrowsers.Count) ?
                    chemicalFileBrowsers[browserIndex] : null; }
        }

        /// <summary>
        /// Each file counts as an equal share of the total, whatever its size. For example, with 4
        /// files, the second file (index 1) half read gives (1 + 0.5) / 4 = 0.375.
        /// </summary>
        public double Progress {
            get {
                if (CurrentBrowser != null) {
                    double browserCount = chemicalFileBrowsers.Count;
                    double browserPos = browserIndex;
                    double browserProgress = CurrentBrowser.Progress;
                    return (browserPos + browserProgress) / browserCount; }
                else return 0;
            }
        }

        public Molecule Current {
            get { return (CurrentBrowser != null) ? CurrentBrowser.Current : null; }
        }

        #endregion

        #region Methods from IMoleculeEnumerator

        /// <summary>
        /// On exhaustion the following files are tried in turn, skipping empty ones, until a
        /// molecule is found or every file has been consumed.
        /// </summary>
        public bool MoveNext() {
            bool moved = false;
            if (CurrentBrowser != null) {
                if (CurrentBrowser.MoveNext()) moved = true;
                else {
                    CurrentBrowser.Close();
                    browserIndex++;
                    while (CurrentBrowser != null) {
                        CurrentBrowser.Open();
                        if (CurrentBrowser.MoveNext()) { moved = true; break; }
                        CurrentBrowser.Close();
                        browserIndex++;
                    }
                }
            }
            return moved;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Fields

        List<ChemicalFileBrowser> chemicalFileBrowsers = new List<ChemicalFileBrowser>(10);
        int browserIndex = 0;

        #endregion
    }

    /// <summary>
    /// This class can enumerate a list of moleculess.
    /// </summary>
    public class MoleculeListBrowser : IMoleculeEnumerator {

        #region Constructors and Destructor

        /// <summary>
        /// Creates a new list molecule browser.
        /// </summary>
        /// <param name="moleculeList">A list of molecules to enumerate.</param>
        public MoleculeListBrowser(IList<Molecule> moleculeList) {
            if (moleculeList == null) throw new ArgumentNullException("moleculeList");
            this.moleculeList = moleculeList;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The list reference is dropped, so Open or Reset after Close will not enumerate again; a
        /// new browser is needed.
        /// </summary>
        public void Close() {
            moleculeList = null;
            moleculeIndex = -1;
        }

        public void Open() {
            moleculeIndex = -1;
        }

        public void Reset() {
            moleculeIndex = -1;
        }

        #endregion

        #region Properties and Indexers

        public double Progress {
            // The index starts at -1, so progress is 0 before the first MoveNext and reaches 1 on
            // the last molecule. For example, with 4 molecules at index 1, (1 + 1) / 4 = 0.5.
            get { return (moleculeList != null && moleculeList.Count > 0) ? (double)(moleculeIndex + 1) / (double)moleculeList.Count : 0; }
        }

        public Molecule Current {
            get { return (moleculeList != null && moleculeIndex >= 0 && moleculeIndex < moleculeList.Count) ? moleculeList[moleculeIndex] : null; }
        }

        #endregion

        #region Methods from IMoleculeEnumerator

        public bool MoveNext() {
            if (moleculeList != null)
                if (moleculeIndex + 1 < moleculeList.Count) {
                    moleculeIndex++;
                    return true; }
                else return false;
            else return false;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Fields

        IList<Molecule> moleculeList = null;
        int moleculeIndex = 0;

        #endregion
    }

}
