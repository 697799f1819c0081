using System.IO;
using Belmebex.GlobalUtil;
using Xunit;

namespace Belmebex.Tests
{
	public class GlobalUtilTests
	{
		[Fact]
		public void CompressedSerializationRoundTripKeepsAFastArrayList()
		{
			FastArrayList_Int32 list = new FastArrayList_Int32(true);
			list.Add(3, 1, 2);
			string path = Path.Combine(Path.GetTempPath(), "belmebex-tests", "list.bin");

			Assert.True(UtilFile.SerializeObjectCompressed(list, path).Succes);
			FastArrayList_Int32 back = (FastArrayList_Int32)UtilFile.DeSerializeObjectCompressed(path, false);

			Assert.Equal(3, back.Count);
			Assert.Equal(new[] { 3, 1, 2 }, new[] { back[0], back[1], back[2] });
			Assert.True(back.Contains(2));
		}
	}
}
