/*
 * Reads and writes objects of a given type as XML files via XmlSerializer, optionally with extra
 * types the serializer must know. Each public Load and Save checks that the file or folder exists,
 * opens the file through OpenFile, hands the stream to a private overload of the same name, and
 * closes the stream in a finally block. OpenFile waits out files held by others: after each
 * IOException it retries the open, waking when the watched file changes or after a second.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace Base
{
	/// <summary>
	/// Helper class to load and save objects in XML format.
	/// </summary>
	public static class ObjectXmlSerializer
	{
		#region File input/output

		private static FileStream OpenFile(string path, FileAccess fileAccess)
		{
			FileStream fileStream = null;

			// Created once and reused across retries; the watcher callback sets it from another
			// thread to end the wait early.
			AutoResetEvent autoResetEvent = new AutoResetEvent(false);

			// The loop exits only through the break after a successful open or through an
			// exception other than IOException; FileNotFoundException and
			// DirectoryNotFoundException derive from IOException and are retried too.
			while (true)
			{
				try
				{
					switch(fileAccess)
					{
						case FileAccess.Read:
							// FileShare.Read lets other readers open the file at the same time but
							// blocks writers while it is open.
							fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
							break;
						case FileAccess.Write:
							// Create truncates an existing file, and FileShare.None keeps everyone
							// else out until the stream is closed.
							fileStream = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
							break;
						case FileAccess.ReadWrite:
							fileStream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
							break;
					}

					break;
				}
				catch(IOException)
				{
					// wait for the change
					using(FileSystemWatcher fileSystemWatcher = new FileSystemWatcher(Path.GetDirectoryName(path)))
					{
						fileSystemWatcher.EnableRaisingEvents = true;
						fileSystemWatcher.Changed += 
							(object o, FileSystemEventArgs e) => 
							{
								// Both paths are normalized because the watcher reports paths
								// built from the directory it was given, which may differ in form
								// from the caller's path.
								if(Path.GetFullPath(e.FullPath) == Path.GetFullPath(path))
								{
									autoResetEvent.Set();
								}
							};
						// Closing a handle raises no Changed event, so the open is tried again at
						// least once a second.
						autoResetEvent.WaitOne(1000);
					}
				}
			}

			return fileStream;
		}

		#endregion

		#region Interface

		public static T Load<T>(string path)
		{
			if (!File.Exists(path)) 
				throw new FileNotFoundException("Die Datei existiert nicht: " + path);

			FileStream inStream = null;
			try
			{
				inStream = OpenFile(path, FileAccess.Read);
				// inStream is a FileStream, so this binds to the private Load<T>(Stream) below
				// rather than recursing.
				return Load<T>(inStream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (inStream != null)
					inStream.Close();
			}
		}

		public static T Load<T>(string path, Type[] extraTypes)
		{
			if (!File.Exists(path)) throw new FileNotFoundException("Die Datei existiert nicht: " + path);

			FileStream inStream = null;
			try
			{
				inStream = OpenFile(path, FileAccess.Read);
				return Load<T>(inStream, extraTypes);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (inStream != null)
					inStream.Close();
			}
		}

		public static void Save<T>(T item, string path)
		{
			if (!Directory.Exists(Path.GetDirectoryName(path))) 
				throw new DirectoryNotFoundException("Der Pfad existiert nicht: " + path);

			FileStream outStream = null;
			try
			{
				outStream = OpenFile(path, FileAccess.Write);
				Save<T>(item, outStream);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (outStream != null)
					outStream.Close();
			}
		}

		public static void Save<T>(T item, string path, Type[] extraTypes)
		{
			if (!Directory.Exists(Path.GetDirectoryName(path))) 
				throw new DirectoryNotFoundException("Der Pfad existiert nicht: " + path);

			FileStream outStream = null;
			try
			{
				outStream = OpenFile(path, FileAccess.Write);
				Save<T>(item, outStream, extraTypes);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (outStream != null)
					outStream.Close();
			}
		}

		#endregion

		#region Helper

		private static T Load<T>(Stream stream)
		{
			XmlSerializer serializer = CreateXmlSerializer<T>(null);
			return (T)serializer.Deserialize(stream);
		}

		private static void Save<T>(T item, Stream stream)
		{
			XmlSerializer serializer = CreateXmlSerializer<T>(null);
			serializer.Serialize(stream, item);
		}

		private static T Load<T>(Stream stream, Type[] extraTypes)
		{
			XmlSerializer serializer = CreateXmlSerializer<T>(extraTypes);
			return (T)serializer.Deserialize(stream);
		}

		private static void Save<T>(T item, Stream stream, Type[] extraTypes)
		{
			XmlSerializer serializer = CreateXmlSerializer<T>(extraTypes);
			serializer.Serialize(stream, item);
		}

		private static XmlSerializer CreateXmlSerializer<T>(Type[] extraTypes)
		{
			Type type = typeof(T);
			// Null selects the plain constructor; a non-null array lets the serializer also handle
			// the listed types, such as subclasses stored in T's members.
			return extraTypes != null 
				? new XmlSerializer(type, extraTypes) 
				: new XmlSerializer(type);
		}

		#endregion

	}
}
