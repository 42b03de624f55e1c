/*
 * Wraps one file path as a chemical object store that reads through a StreamReader or writes
 * through a StreamWriter, and reports progress from the underlying stream. Open closes any
 * previous stream and records one of four modes. Load, Save, Next and Append each check that the
 * matching stream exists and that the mode fits, then hand off to an abstract Do method that each
 * format subclass implements. Load also fills in blank system and molecule names from the file
 * name. Static helpers map extensions to formats, and formats to extensions and filters, and build
 * the concrete subclass for a path.
 */
using System;
using System.Text;
using System.IO;

namespace Chemistry
{
    public abstract class ChemicalFile : ChemicalObjectStore, IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Follows the dispose pattern: the streams are disposed only when called from Dispose, and
        /// not from the finalizer. The flag is set on every call, so later calls leave the streams
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (inStream != null) inStream.Dispose();
                    if (outStream != null) outStream.Dispose();
                }
              }
            disposed = true;
        }

        private bool disposed = false;

        ~ChemicalFile()
        {
            Dispose(false);
        }

        /// <summary>
        /// Uses the reader's base stream if one is open, otherwise the writer's, and 0 when neither
        /// is open.
        /// </summary>
        public long Length
        {   
            get
            {
                if (inStream != null) return inStream.BaseStream.Length;
                else if (outStream != null) return outStream.BaseStream.Length;
                else return 0L;
            }
        }

        /// <summary>
        /// The reader fills its buffer from the base stream, so while reading this value can run
        /// ahead of the text already consumed.
        /// </summary>
        public long Position
        {
            get
            {
                if (inStream != null) return inStream.BaseStream.Position;
                else if (outStream != null) return outStream.BaseStream.Position;
                else return 0L;
            }
        }

        public double RelativePosition
        {
            get
            {
                // Worked example: Position 250 and Length 1000 give 0.25. A zero Length, including
                // the closed case, returns 0.0 instead of dividing by zero.
                return Length != 0 ? (double) Position / (double) Length : 0.0;
            }
        }

        /// <summary>
        /// Gives subclasses the reader for their Do methods. It is null unless the file was opened
        /// in Read or Browse mode.
        /// </summary>
        protected StreamReader InStream
        {
            get
            {
                return inStream;
            }
        }

        /// <summary>
        /// Gives subclasses the writer. It is null unless the file was opened in Write or Append
        /// mode.
        /// </summary>
        protected StreamWriter OutStream
        {
            get
            {
                return outStream;
            }
        }

        private string path = string.Empty;

        /// <summary>
        /// Changes only when Open succeeds, and stays at the last mode after Close. The null checks
        /// on the streams are what stop calls on a closed file.
        /// </summary>
        private OpenMode openMode = OpenMode.Read;

        private StreamReader inStream = null;

        private StreamWriter outStream = null;

        /// <summary>
        /// Only the null check happens here. Whether the file exists is checked later, by Open.
        /// </summary>
        protected ChemicalFile(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            this.path = path;
        }

        /// <summary>
        /// Nulling the fields lets a later Load, Save, Next or Append throw
        /// InvalidOperationException and makes Length and Position return 0. Calling Close twice
        /// does nothing the second time.
        /// </summary>
        public override void Close()
        {
            if (inStream != null)
            {
                inStream.Close();
                inStream = null;
            }
            if (outStream != null)
            {
                outStream.Close();
                outStream = null;
            }
        }

        public override void Open(OpenMode mode)
        {
            // Closing first keeps at most one stream open, so reopening in another mode releases
            // the previous handle.
            Close();
            switch (mode)
            {
                case OpenMode.Read:
                // Read and Browse open the file the same way. They differ only in which operation
                // is allowed afterwards: Read allows Load and Browse allows Next.
                case OpenMode.Browse:
                    if (!File.Exists(path)) throw new FileNotFoundException("Chemical file does not exist", path);
                    inStream = new StreamReader(path);
                    openMode = mode;
                    break;
                case OpenMode.Write:
                case OpenMode.Append:
                    // A missing file is created empty, and its FileStream is disposed so the
                    // handle is released before the StreamWriter opens the same path.
                    if (!File.Exists(path)) { FileStream fileStream = File.Create(path); fileStream.Dispose(); }
                    // The second argument is true only for Append, which writes at the end of the
                    // file. For Write it is false, which truncates any existing content.
                    outStream = new StreamWriter(path, mode == OpenMode.Append);
                    openMode = mode;
                    break;
                default:
                    throw new NotImplementedException("ChemicalFile.Open using OpenMode." + openMode.ToString());
            }     
        }

        protected abstract void DoLoad(MolecularSystem molecularSystem);

        public override void Load(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null) throw new ArgumentNullException("molecularSystem");
            if (inStream == null) throw new InvalidOperationException("ChemicalFile.Load: File was not opened");
            if (!(openMode == OpenMode.Read)) throw new InvalidOperationException("ChemicalFile.Load: File was not openend in read mode");
            DoLoad(molecularSystem);
            // Fills in names after parsing. For the path data/aspirin.sdf, a blank system name
            // becomes "aspirin".
            if (string.IsNullOrWhiteSpace(molecularSystem.Name))
                molecularSystem.Name = Path.GetFileNameWithoutExtension(path);
            for (int i = 0; i < molecularSystem.CountMolecules; i++)
            {
                Molecule molecule = molecularSystem[i];
                if (string.IsNullOrWhiteSpace(molecule.Name))
                { 
                    // When there are several molecules, an unnamed one gets the system name plus
                    // its 1-based index, so the second becomes "aspirin_2". A lone molecule takes
                    // the system name unchanged.
                    if (molecularSystem.CountMolecules > 1) molecule.Name = molecularSystem.Name + "_" + (i + 1).ToString();
                    else molecule.Name = molecularSystem.Name;
                }
            }
        }

        protected abstract void DoSave(MolecularSystem molecularSystem);

        public override void Save(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null) throw new ArgumentNullException("molecularSystem");
            if (outStream == null) throw new InvalidOperationException("ChemicalFile.Save: File was not opened");
            // Only Write mode is accepted here. A file opened for Append must use Append instead.
            if (!(openMode == OpenMode.Write)) throw new InvalidOperationException("ChemicalFile.Save: File was not openend in write mode");
            DoSave(molecularSystem);
        }      

        protected abstract bool DoNext(Molecule molecule);

        /// <summary>
        /// Reads molecules one at a time into the caller's Molecule object and returns whatever
        /// DoNext reports.
        /// </summary>
        public override bool Next(Molecule molecule)
        {
            if (molecule == null) throw new ArgumentNullException("molecule");
            if (inStream == null) throw new InvalidOperationException("ChemicalFile.Next: File was not opened");
            if (!(openMode == OpenMode.Browse)) throw new InvalidOperationException("ChemicalFile.Next: File was not openend in browse mode");
            return DoNext(molecule);
        }

        protected abstract void DoAppend(Molecule molecule);

        /// <summary>
        /// Adds one molecule to a file opened in Append mode.
        /// </summary>
        public override void Append(Molecule molecule)
        {
            if (molecule == null) throw new ArgumentNullException("molecule");
            if (outStream == null) throw new InvalidOperationException("ChemicalFile.Append: File was not opened");
            if (!(openMode == OpenMode.Append)) throw new InvalidOperationException("ChemicalFile.Append: File was not openend in append mode");
            DoAppend(molecule);
        }    
    
        /// <summary>
        /// The format comes from the extension alone, so an unrecognised extension makes
        /// GetChemicalFileFormat throw before the switch runs.
        /// </summary>
        public static ChemicalFile CreateChemicalFile(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            ChemicalFileFormat format = GetChemicalFileFormat(path);
            switch (format)
            {
                case ChemicalFileFormat.Smi:
                    return new SmiFile(path);
                case ChemicalFileFormat.Mol:
                    return new MolFile(path);
                case ChemicalFileFormat.Sdf:
                    return new SdfFile(path);
                case ChemicalFileFormat.Hin:
                    return new HinFile(path);
                case ChemicalFileFormat.Pdb:
                    return new PdbFile(path);
                case ChemicalFileFormat.Csf:
                    return new CsfFile(path);
                default:
                    throw new ArgumentException("Cannot provide a chemical file of the specified format: " + format.ToString(), "format");
            }
        }

        /// <summary>
        /// Each subclass reports its own format here.
        /// </summary>
        public abstract ChemicalFileFormat ChemicalFileFormat
        {
            get;
        }

        public static ChemicalFileFormat GetChemicalFileFormat(string path)
        { 
            if (path == null) throw new ArgumentNullException("path");
            // Lowercasing makes ".SDF" match ".sdf". A path without an extension yields an empty
            // string and reaches the final throw.
            string extension = Path.GetExtension(path).ToLower();
            if (string.Compare(extension, ".hin") == 0) return ChemicalFileFormat.Hin;
            else if (string.Compare(extension, ".csf") == 0) return ChemicalFileFormat.Csf;
            else if (string.Compare(extension, ".mol") == 0) return ChemicalFileFormat.Mol;
            else if (string.Compare(extension, ".sdf") == 0 || string.Compare(extension, ".sd") == 0) return ChemicalFileFormat.Sdf;
            else if (string.Compare(extension, ".pdb") == 0) return ChemicalFileFormat.Pdb;
            else if (string.Compare(extension, ".smi") == 0 || string.Compare(extension, ".smiles") == 0) return ChemicalFileFormat.Smi;
            else throw new ArgumentException("Cannot derive a chemical file format from the specified path", "path");
        }

        /// <summary>
        /// The reverse mapping returns one extension per format, for example ".sdf" for Sdf rather
        /// than ".sd".
        /// </summary>
        public static string GetChemicalFileExtension(ChemicalFileFormat format)
        {
            switch (format)
            {
                case ChemicalFileFormat.Smi:
                    return ".smi";
                case ChemicalFileFormat.Mol:
                    return ".mol";
                case ChemicalFileFormat.Sdf:
                    return ".sdf";
                case ChemicalFileFormat.Hin:
                    return ".hin";
                case ChemicalFileFormat.Pdb:
                    return ".pdb";
                case ChemicalFileFormat.Csf:
                    return ".csf";
                default:
                    throw new ArgumentException("Cannot provide a file extension for the specified chemical format: " + format.ToString(), "format");
            }
        }

        /// <summary>
        /// Each case returns the static FileFilter of the matching subclass.
        /// </summary>
        public static string GetChemicalFileFilter(ChemicalFileFormat format)
        {
            switch (format)
            {
                case ChemicalFileFormat.Smi:
                    return SmiFile.FileFilter;
                case ChemicalFileFormat.Mol:
                    return MolFile.FileFilter;
                case ChemicalFileFormat.Sdf:
                    return SdfFile.FileFilter;
                case ChemicalFileFormat.Hin:
                    return HinFile.FileFilter;
                case ChemicalFileFormat.Pdb:
                    return PdbFile.FileFilter;
                case ChemicalFileFormat.Csf:
                    return CsfFile.FileFilter;
                default:
                    throw new ArgumentException("Cannot provide a file filter for the specified chemical format: " + format.ToString(), "format");
            }
        }

        /// <summary>
        /// Joins the filters with "|" between them. For example, Mol and Sdf give
        /// MolFile.FileFilter, then "|", then SdfFile.FileFilter. An empty array gives an empty
        /// string, and a format without a filter throws ArgumentException.
        /// </summary>
        public static string GetChemicalFileFilter(ChemicalFileFormat[] formats)
        {
            if (formats == null) throw new ArgumentNullException("formats");
            StringBuilder filterBuilder = new StringBuilder();
            for (int index = 0; index < formats.Length; ++index)
            {
                if (index == 0) filterBuilder.Append(GetChemicalFileFilter(formats[index]));
                else filterBuilder.Append("|" + GetChemicalFileFilter(formats[index]));
            }
            return filterBuilder.ToString();
        }

        public static bool IsSupportedChemicalFileFormat(string path)
        { 
          // The null check comes before the try block, so a null path still throws
          // ArgumentNullException even though that type derives from ArgumentException.
          if (path == null) throw new ArgumentNullException("path");
          bool result = true;
          try
          {
            // Support is tested by calling the mapping and treating its ArgumentException as "not
            // supported".
            GetChemicalFileFormat(path);
          }
          catch(ArgumentException)
          {
            result = false;
          }
          return result;
        }
    }
}
