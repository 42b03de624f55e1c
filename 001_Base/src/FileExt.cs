using System;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Collections.Generic;

namespace Base
{
	/// <summary>
	/// Provides methods for handling file paths ...
	/// </summary>
	public static class FileExt
	{
		#region Methods ----------------------------------------------------------------------------

		#region File name validation ---------------------------------------------------------------

		/// <summary>
		/// Here we can get the invalid chars without printing errors
		/// to the output windows of Visual Studio!
		/// </summary>
		private static char[] invalidFileNameCharsForDisplay	= new char[]{ '/', '\\', ':', '?', '*', '"', '<', '>', '|' };
		/// <summary>
		/// Read once when the type loads. This list also holds the control characters, so it is
		/// longer than the display list above.
		/// </summary>
		private static char[] invalidFileNameChars				= Path.GetInvalidFileNameChars	();			
		private static char[] invalidPathChars					= Path.GetInvalidPathChars		();

		/// <summary>Provides the invalid file name chars in a printable form.</summary>
		public static string InvalidFileNameCharsForDisplay => new string(invalidFileNameCharsForDisplay);

		/// <summary>Checks file name for illegal characters.
		/// <para>The characters checked are the invalid file name characters supplied by the .NET framework.</para></summary>
		/// <param name="str">string to examine</param>
		/// <returns>true, if the supplied string contains invalid characters, otherwise false</returns>
		public static bool ContainsInvalidFileNameChars(string str)
		{
			// An empty string returns false. Null is rejected rather than treated as empty.
			if(str == null) throw new ArgumentNullException("str");
			for(int c = 0; c < str.Length; c++)
				if(IsInvalidFileNameChar(str[c])) return true;
			return false;
		}

		/// <summary>Checks file path for illegal characters.
		/// <para>The characters checked are the invalid path characters supplied by the .NET framework.</para></summary>
		/// <param name="str">string to examine</param>
		/// <returns>true, if the supplied string contains invalid characters, otherwise false</returns>
		public static bool ContainsInvalidPathChars(string str)
		{
			if(str == null) throw new ArgumentNullException("str");
			for(int c = 0; c < str.Length; c++)
				if(IsInvalidPathChar(str[c])) return true;
			return false;
		}

		public static bool IsInvalidFileNameChar(char chr)
		{
			return invalidFileNameChars.Contains(chr);
		}

		public static bool IsInvalidPathChar(char chr)
		{
			return invalidPathChars.Contains(chr);
		}

		#endregion ---------------------------------------------------------------------------------

		#region File name modification -------------------------------------------------------------

		/// <summary>Returns the original file path extended by the supplied appendix (located before the extension)</summary>
		public static string AppendToFileName(string path, string appendix)
		{
			if(path     == null) throw new ArgumentNullException("path");
			if(appendix == null) throw new ArgumentNullException("appendix");

			// Example: "C:\x\report.txt" with "_old" gives "C:\x\report_old.txt". A bare
			// "report.txt" gives "report_old.txt", because the directory part is empty.
			var fileName = Path.GetFileNameWithoutExtension(path) + appendix + Path.GetExtension(path);
			var parent   = Path.GetDirectoryName(path);
			return Path.Combine(parent, fileName);
		}

		/// <summary>Returns the original file path extended by the supplied prefix</summary>
		public static string PrependToFileName(string path, string prefix)
		{
			if(path   == null) throw new ArgumentNullException("path");
			if(prefix == null) throw new ArgumentNullException("prefix");

			var fileName = prefix + Path.GetFileNameWithoutExtension(path) + Path.GetExtension(path);
			var parent   = Path.GetDirectoryName(path);
			return Path.Combine(parent, fileName);
		}

		/// <summary>Changes the file name of the given path, it throws an exception, if
		/// the specified file does not exist or file name contains invalid characters</summary>
		public static string ChangeFileName(string path, string newFileName)
		{
			if(path        == null) throw new ArgumentNullException("path");
			if(newFileName == null) throw new ArgumentNullException("newFileName");

			// This only builds the new path and renames nothing. The source file must still exist.
			if (!File.Exists(path)) throw new FileNotFoundException("Der Dateipfad ist ungültig", path);
			if(ContainsInvalidFileNameChars(newFileName))
				throw new ArgumentException("Der neue Dateiname enthält unzulässige Zeichen", "newFileName"); 

			var folder   = Path.GetDirectoryName(path);
			return Path.Combine(folder, newFileName);
		}

		#endregion ---------------------------------------------------------------------------------

		#region File system actions ----------------------------------------------------------------

		/// <summary>Renames the file specified by a given path, it throws an exception, if the file does not exist</summary>
		public static void RenameFile(string path, string newFileName)
		{
			if(path        == null) throw new ArgumentNullException("path");
			if(newFileName == null) throw new ArgumentNullException("newFileName");

			if(!File.Exists(path)) throw new FileNotFoundException("Der Dateipfad ist ungültig", path);

			// Copy with overwrite then delete: an existing file with the new name is replaced. If
			// the delete fails, both files remain.
			File.Copy(path, ChangeFileName(path, newFileName), true);
			File.Delete(path);
		}

		/// <summary>Merges the contents of the specified source files to a result file</summary>
		public static void MergeFiles(string[] pathsSourceFiles, string pathResultFile, bool deleteResultFileIfExists)
		{
			if(pathsSourceFiles == null) throw new ArgumentNullException("pathsSourceFiles");
			if(pathResultFile   == null) throw new ArgumentNullException("pathResultFile");

			FileStream fileSource = null;
			FileStream fileResult = null;

			try
			{
				// If the old result file is kept, Append mode writes the sources after its
				// existing content.
				if(deleteResultFileIfExists) if(File.Exists(pathResultFile))
					File.Delete(pathResultFile);

				fileResult = File.Open(pathResultFile, FileMode.Append);
				foreach(var pathSourceFile in pathsSourceFiles)
				{
					// Each source is read whole into memory. Sources are written in array order,
					// and an empty array leaves an empty or unchanged result file.
					fileSource = File.Open(pathSourceFile, FileMode.Open);
					var dataSource = new byte[fileSource.Length];

					fileSource.Read (dataSource, 0, dataSource.Length);
					fileResult.Write(dataSource, 0, dataSource.Length);
					fileSource.Dispose();
					fileSource = null;
				}
			}
			catch(Exception e)
			{
				// Any failure, including a missing source, is rethrown as
				// OperationFailedException. Sources already written stay in the result file.
				throw new OperationFailedException("File merging failed: " + e.Message, "FileExt.Merge");
			}
			finally
			{
				if(fileResult != null) fileResult.Dispose();
				if(fileSource != null) fileSource.Dispose();
			}
		}

		/// <summary>Changes the folder name of the given path, it throws an exception, if
		/// the specified folder does not exist or folder name contains invalid characters</summary>
		public static string ChangeFolderName(string path, string newFolderName)
		{
			if(path          == null) throw new ArgumentNullException("path");
			if(newFolderName == null) throw new ArgumentNullException("newFolderName");
						
			// Like ChangeFileName, this only computes the new path, placed in the same parent
			// folder.
			if(!Directory.Exists(path)) throw new FileNotFoundException("Der Verzeichnispfad ist ungültig", path);
			if(ContainsInvalidFileNameChars(newFolderName))
				throw new ArgumentException("Der Ordnername enthält unzulässige Zeichen", "newFolderName"); 

			var folder = Path.GetDirectoryName(path);
			return Path.Combine(folder, newFolderName);
		}

		/// <summary>Copy a folder including its files and subfolders on demand</summary>
		public static void CopyFolder(string sourcePath, string targetPath, bool copySubDirs, bool copyFiles)
		{
			if(sourcePath == null) throw new ArgumentNullException("sourcePath");
			if(targetPath == null) throw new ArgumentNullException("targetPath");
			if (!Directory.Exists(sourcePath))
				throw new DirectoryNotFoundException("Der Verzeichnispfad ist ungültig:\n" + sourcePath);

			// Get the subdirectories for the specified directory.
			var sourceFolder = new DirectoryInfo(sourcePath);

			// If the destination directory doesn't exist, create it. 
			if(!Directory.Exists(targetPath)) Directory.CreateDirectory(targetPath);

			// Get the files in the directory and copy them to the new location.
			if(copyFiles)
			{
				var sourceFiles = sourceFolder.GetFiles();

				// copy all files into new folder (destination)
				foreach(var sourceFile in sourceFiles)
				{
					var targetFile = Path.Combine(targetPath, sourceFile.Name);
					// Overwrite is false, so an existing file of the same name in the target
					// throws IOException and stops the copy.
					sourceFile.CopyTo(targetFile, false);
				}
			}

			// If copying subdirectories, copy them and their contents to new location. 
			if(copySubDirs)
			{
				var subfolders = sourceFolder.GetDirectories();

				// copy all subfolders into new folder (destination)
				foreach(var subfolder in subfolders)
				{
					var subTargetPath = Path.Combine(targetPath, subfolder.Name);
					// The same flags are passed down, so they apply at every depth.
					CopyFolder(subfolder.FullName, subTargetPath, copySubDirs, copyFiles);
				}
			}
		}

		/// <summary>Returns the name of the folder ignoring the full path</summary>
		public static string GetFolderName(string path)
		{
			if(path == null) throw new ArgumentNullException("path");

			return new DirectoryInfo(path).Name;
		}

		/// <summary>Moves a given source folder to a target folder</summary>
		public static void MoveFolder(string sourcePath, string targetPath)
		{
			if(sourcePath == null) throw new ArgumentNullException("sourcePath");
			if(targetPath == null) throw new ArgumentNullException("targetPath");

			if (!Directory.Exists(sourcePath)) throw new DirectoryNotFoundException("Der Verzeichnispfad ist ungültig:\n" + sourcePath);
			// Refusing an existing target means the move never merges into another folder.
			if (Directory.Exists(targetPath))  throw new InvalidOperationException ("Das Zielverzeichnis existiert bereits:\n" + targetPath);

			Directory.Move(sourcePath, targetPath);
		}

		/// <summary>Renames the directory specified by a given path, it throws an exception, if the directory does not exist</summary>
		public static void RenameFolder (string path, string newFolderName)
		{
			if(path          == null) throw new ArgumentNullException("path");
			if(newFolderName == null) throw new ArgumentNullException("newFolderName");

			if (!Directory.Exists(path)) throw new FileNotFoundException("Der Verzeichnispfad ist ungültig", path);

			var sourceFolder = new DirectoryInfo(path);
			var targetPath	 = ChangeFolderName (path, newFolderName);

			sourceFolder.MoveTo(targetPath);
		}

		#endregion ---------------------------------------------------------------------------------

		#region File paths -------------------------------------------------------------------------

		/// <summary>Joins all of the given path elements to a single path line</summary>
		public static string Join(string[] paths)
		{
			if(paths == null) throw new ArgumentNullException("paths");
			// PathSeparator is the list separator (';' on Windows), not the directory separator.
			// {"C:\a","C:\b"} gives "C:\a;C:\b".
			var separator = Path.PathSeparator;
			return string.Join(separator.ToString(), paths);
		}

		/// <summary>Splits the given path line into its path elements</summary>
		public static string[] Split(string paths)
		{
			if(paths == null) throw new ArgumentNullException("paths");
			char separator = Path.PathSeparator;
			// An empty string gives one empty element, not an empty array.
			return paths.Split(separator);
		}
				
		/// <summary>Creates a relative file path from a full one based on the given root path (the root path itself must be a full one)</summary>
		public static string GetRelativePath(string fullPath, string rootPath)
		{
			if(fullPath == null) throw new ArgumentNullException("fullPath");
			if(rootPath == null) throw new ArgumentNullException("rootPath");

			fullPath = NormalizePath(fullPath);
			rootPath = NormalizePath(rootPath);
			var rootEnd = rootPath.EndsWith("\\") || rootPath.EndsWith("/") ? rootPath.Length - 1 : rootPath.Length;
			if(!fullPath.StartsWith(rootPath.Substring(0, rootEnd), StringComparison.OrdinalIgnoreCase) || fullPath.Length > rootEnd && fullPath[rootEnd] != '\\' && fullPath[rootEnd] != '/')
				throw new ArgumentException("Der angegebene Root-Pfad ist nicht Teil des Voll-Pfades");

			// Example: full "C:\Data\Sub\a.txt" with root "C:\Data" gives "..\Sub\a.txt". A full
			// path equal to the root gives "..".
			return ".." + fullPath.Substring(rootEnd);
		}

		/// <summary>Creates a full file path from a relative one based on the given root path (the root path itself must be a full one)</summary>
		public static string MakeFullPath(string rootPath, string relativePath)
		{
			if(rootPath     == null) throw new ArgumentNullException("rootPath");
			if(relativePath == null) throw new ArgumentNullException("relativePath");

			rootPath     = FileExt.NormalizePath(rootPath);
			// Strips the leading ".." and '\' added by GetRelativePath, so "..\Sub\a.txt" with
			// root "C:\Data" gives back "C:\Data\Sub\a.txt".
			if(relativePath == ".." || relativePath.StartsWith("..\\") || relativePath.StartsWith("../")) relativePath = relativePath.Substring(2);
			relativePath = relativePath.TrimStart(new char[]{ '\\', '/' });
			return Path.Combine(rootPath, relativePath);
		}

		/// <summary>Removes the redundant information from a given path</summary>
		public static string NormalizePath(string path)
		{
			var normalized = Path.GetFullPath(path);
			// The trailing '\' is removed so "C:\Data\" and "C:\Data" compare equal. The remainder
			// in GetRelativePath then starts with the separator.
			if(normalized != Path.GetPathRoot(normalized))
				normalized     = normalized.TrimEnd(new char[]{ '\\', '/' });
			return normalized;
		}

		#endregion ---------------------------------------------------------------------------------

		#region Compression ------------------------------------------------------------------------

		/// <summary>Decompresses a Gzip file</summary>
		public static void Decompress(string path)
		{
			if(path == null) throw new ArgumentNullException("path");

			var extension = Path.GetExtension(path);
			// The comparison ignores case, so ".GZ" is accepted too.
			if(string.Compare(extension, ".gz", true) != 0)
				throw new ArgumentException("The specified file is not of type (*.gz)", "path");

			// The target is the source name without ".gz" in the same folder: "data.csv.gz" gives
			// "data.csv".
			var pathDest =
				Path.Combine(
				Path.GetDirectoryName(path),
				Path.GetFileNameWithoutExtension(path));

			GZipStream zipStream = null;
			FileStream destFileStream = null;

			try
			{				
				var sourceFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
				zipStream = new GZipStream(sourceFileStream, CompressionMode.Decompress);
				// FileMode.Create overwrites an existing target file.
				destFileStream = new FileStream(pathDest, FileMode.Create, FileAccess.Write);

				var buffer = new byte[4096];
				var count = 0; 

				do
				{
					count = zipStream.Read(buffer, 0, 4096);
					if(count > 0)
					{
						destFileStream.Write(buffer, 0, count);
					}
				}
				while(count > 0);
			}
			catch(Exception e)
			{
				throw new OperationFailedException("File decompression failed: " + e.Message, "FileExt.Decompress");
			}
			finally
			{
				if(zipStream != null)
					zipStream.Dispose();
				if(destFileStream != null)
					destFileStream.Dispose();
			}
		}

		#endregion ---------------------------------------------------------------------------------

		#endregion Methods -------------------------------------------------------------------------
	}
}
