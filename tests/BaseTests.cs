using System.IO;
using System.Threading;
using Base;
using Xunit;

namespace Tests
{
	public class BaseTests
	{
		[Fact]
		public void XmlFileHeldByAnotherHandleIsLoadedOnceThatHandleIsClosed()
		{
			string path = Path.Combine(Path.GetTempPath(), "held.xml");
			ObjectXmlSerializer.Save(new[] { 1, 2, 3 }, path);
			int[] loaded = null;
			Thread reader = new Thread(() => loaded = ObjectXmlSerializer.Load<int[]>(path)) { IsBackground = true };
			using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				reader.Start();
				Thread.Sleep(300);
				Assert.Null(loaded);
			}
			// Closing a handle changes nothing in the file, so no change event wakes the reader.
			Assert.True(reader.Join(5000));
			Assert.Equal(new[] { 1, 2, 3 }, loaded);
		}
	}
}
