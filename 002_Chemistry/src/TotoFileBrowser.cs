using System;
using System.Collections.Generic;

using Mathematics;

namespace Chemistry
{
    /// <summary>
    /// Browses TOTO descriptors in a collection of TOTO descriptor files.
    /// </summary>
    public class TotoFileBrowser : ITotoDescriptorEnumerator
    {
        private List<TotoDescriptorFile> totoFiles = new List<TotoDescriptorFile>(10);
        private int fileIndex = 0;
        /// <summary>
        /// A single descriptor instance is refilled by every MoveNext. Callers that keep a result
        /// must copy it before advancing.
        /// </summary>
        private TopologicalTorsionDescriptor descriptor = new TopologicalTorsionDescriptor();
        private string smiles = string.Empty;

        /// <summary>
        /// Browse the TOTO descriptor files given by their full paths.
        /// </summary>
        public TotoFileBrowser(string[] paths)
        {
            if (paths == null)
                throw new ArgumentNullException("paths");

            for (int i = 0; i < paths.Length; i++)
                totoFiles.Add(new TotoDescriptorFile(paths[i]));
        }

        /// <summary>
        /// Get the current TOTO descriptor file.
        /// </summary>
        private TotoDescriptorFile CurrentFile
        {
            get
            {
                // This returns null once fileIndex has run past the last file, which is what ends
                // MoveNext.
                return ((totoFiles.Count > 0) && (fileIndex < totoFiles.Count)) ? totoFiles[fileIndex] : null;
            }
        }

        /// <summary>
        /// Get the current TOTO descriptor.
        /// </summary>
        public TopologicalTorsionDescriptor Current
        {
            get { return descriptor; }
        }

        /// <summary>
        /// Get the smiles string of the current molecule.
        /// </summary>
        public string Smiles
        {
            get { return smiles; }
        }

        /// <summary>
        /// Close all descriptor files.
        /// </summary>
        public void Close()
        {
            for (int i = 0; i < totoFiles.Count; i++)
                totoFiles[i].Close();
        }

        /// <summary>
        /// Reset this browser.
        /// </summary>
        public void Open()
        {
            // Only the first file is opened here. Later files are opened one at a time by MoveNext
            // as each earlier one is used up.
            fileIndex = 0;

            if (totoFiles.Count > 0)
                totoFiles[0].Open(TotoDescriptorFile.Mode.Read); // open the first one by default
        }

        /// <summary>
        /// Close all files and then reopen the first one.
        /// </summary>
        public void Reset()
        {
            Close();
            Open();
        }

        /// <summary>
        /// Move to the next TOTO descriptor.
        /// </summary>
        public bool MoveNext()
        {
            bool ok = false;

            if (CurrentFile != null)
            {
                // A false from Read means the current file is exhausted, not that an error
                // occurred.
                if (CurrentFile.Read(descriptor, ref smiles)) // read from file
                {
                    ok = true;
                }
                else // try next file
                {
                    CurrentFile.Close();
                    // The old file is closed before the index moves, so at most one file is open
                    // at a time.
                    fileIndex++; 

                    // The following files are tried in turn until one yields a descriptor or
                    // no files remain.
                    while (!ok && CurrentFile != null)
                    {
                        CurrentFile.Open(TotoDescriptorFile.Mode.Read);

                        if (CurrentFile.Read(descriptor, ref smiles)) // read from file
                        {
                            ok = true;
                        }
                        else
                        {
                            CurrentFile.Close();
                            fileIndex++;
                        }
                    }
                }
            }

            return ok;
        }
    }
}
