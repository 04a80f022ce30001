using System.IO;

namespace UpdateChecker
{
	/// <summary>
	/// The state a download passes from one read to the next
	/// </summary>
	class AsyncData
	{
		public Stream stream;
		public byte[] buffer = new byte[1024];
		public long total_read = 0;
		public long expected_size = 0;
	}
}
