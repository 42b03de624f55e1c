/*
 * Stores a sequence of records in one binary file and reads or writes them one at a time; each
 * record is a SMILES string followed by a TopologicalTorsionDescriptor. The path is fixed at
 * construction. Open chooses read or write mode and replaces any stream already held, and Read or
 * Write then use that stream until Close or Dispose. Records carry no count or index, so Read
 * walks them in order until the stream ends, and Reset returns to the start.
 */
using System;
using System.IO;
using System.Linq;
using Base;
using Mathematics;

namespace Chemistry
{
    public class TotoDescriptorFile : IDisposable
    {
        #region ================ ENUM =================================================

        public enum Mode
        {
            Read, Write
        }

        #endregion

        #region  ================ MEMBERS ===============================================

        string path = String.Empty;
        /// <summary>
        /// After Open, at most one of reader and writer is non-null, because Open closes both
        /// before creating the one its mode needs.
        /// </summary>
        BinaryReader reader = null;
        BinaryWriter writer = null;
        bool disposed = false;

        #endregion

        #region ================ CONSTRUCTORS/DESTRUCTOR ===============================

        public TotoDescriptorFile(string path)
        {
            if (path == null)
                throw new ArgumentNullException("path");
            this.path = path;
        }
        ~TotoDescriptorFile()
        {
            Dispose(false);
        }

        #endregion

        #region ================ METHODS ==============================================

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(

  bool disposing)
        {
            if (!this.disposed)
            {
                // When called from the finalizer, disposing is false, so the reader and writer are
                // left alone because they may already have been finalized.
                if (disposing)
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }
                    if (writer != null)
                    {
                        writer.Dispose();
                    }
                }
            }
            disposed = true;
        }

        // Close the file if open
        public void Close()
        {
            if (reader != null)
            {
                reader.Close();
                // Setting the field to null makes later Read or Write calls throw
                // InvalidOperationException and makes a second Close do nothing.
                reader = null;
            }
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }

        // Open the file
        public void Open(Mode mode)
        {
            Close();
            switch (mode)
            {
                case Mode.Read:
                    // The existence check reports a missing file as FileNotFoundException carrying
                    // the path.
                    if (!File.Exists(path))
                    {
                        throw new FileNotFoundException("TotoDescriptorFile.Open", path);
                    }
                    Stream inStream = new BufferedStream(File.Open(
                            path, FileMode.Open, FileAccess.Read), (int)ByteBlock.Mega);
                    reader = new BinaryReader(inStream);
                    break;
                case Mode.Write:
                    // FileMode.Create truncates an existing file, so writing replaces its previous
                    // records.
                    Stream outStream = new BufferedStream(File.Open(
                            path, FileMode.Create, FileAccess.Write), (int)ByteBlock.Mega);
                    writer = new BinaryWriter(outStream);
                    break;
            }
        }

        // Reset to the begining of the file
        public void Reset()
        {
            if (reader != null)
            {
                reader.BaseStream.Position = 0;
            }
            if (writer != null)
            {
                // After this reset, later writes overwrite earlier records from the start but do
                // not shorten the file.
                writer.BaseStream.Position = 0;
            }
        }

        // Read the next descriptor from the file (File needs to be opened for Read first)
        public bool Read(TopologicalTorsionDescriptor descriptor, ref string smiles)
        {
            if (reader == null)
                throw new InvalidOperationException("TotoDescriptorFile.Read: File is not open for reading");
            if (descriptor == null)
                throw new ArgumentNullException("descriptor");

            // The end is found by comparing position with length; at the end this returns false
            // and leaves smiles unchanged.
            if (reader.BaseStream.Position < reader.BaseStream.Length)
            {                
                smiles = reader.ReadString();
                descriptor.Load(reader);
                return true;
            }
            else
                return false;
        }

        // Write a descriptor to file (File needs to be opened for Write first)
        public void Write(TopologicalTorsionDescriptor descriptor, string smiles)
        {
            if (writer == null)
                throw new InvalidOperationException("TotoDescriptorFile.Write: File is not open for writing");
            if (descriptor == null)
                throw new ArgumentNullException("descriptor");
            
            // The length-prefixed string written here is what ReadString expects first in each
            // record, so this order must match Read.
            writer.Write(smiles);
            descriptor.Save(writer);
        }
        #endregion
    }
}
