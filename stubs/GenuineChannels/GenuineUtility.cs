// Stand-in for Belikov.GenuineChannels.GenuineUtility (GenuineChannels, not served by any registry here).
// Written from its callers: only the members the project calls.
using System.IO;

namespace Belikov.GenuineChannels
{
	public static partial class GenuineUtility
	{
		public static void CopyStreamToStream(Stream inputStream, Stream outputStream)
		{
			inputStream.CopyTo(outputStream);
		}
	}
}
