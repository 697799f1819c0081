// Stand-in for Belikov.GenuineChannels.Messaging.GenuineChunkedStream (GenuineChannels, not served by any registry here).
// Written from its callers (UtilFile, Sound.Player): a stream that is written first and then read from its start.
using System.IO;

namespace Belikov.GenuineChannels.Messaging
{
	public class GenuineChunkedStream : MemoryStream
	{
		private long _readPosition;

		public GenuineChunkedStream(bool releaseOnReadMode)
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			long writePosition = base.Position;
			base.Position = _readPosition;
			int read = base.Read(buffer, offset, count);
			_readPosition = base.Position;
			base.Position = writePosition;
			return read;
		}

		public override long Seek(long offset, SeekOrigin loc)
		{
			_readPosition = loc == SeekOrigin.Begin ? offset : loc == SeekOrigin.Current ? _readPosition + offset : Length + offset;
			return _readPosition;
		}
	}
}
