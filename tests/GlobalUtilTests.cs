/*
 * Checks Belmebex.GlobalUtil through xUnit facts: serialization with and without compression, zip
 * extraction limited to its target folder, the intersection of lines given by two points, creation
 * of the documents subfolders, and parsing of host:port strings. The file-based facts work under
 * the system temp folder, and each fact sets up its own data, so they need no run order.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using Belmebex.GlobalUtil;
using Xunit;

namespace Belmebex.Tests
{
	public class GlobalUtilTests
	{
		/// <summary>
		/// The settings folder is never created here, so both serialize calls must succeed on a
		/// path that may not exist yet. A missing file is expected to come back as a FunctionResult
		/// with Succes false rather than as an exception, which is why that result is cast to
		/// FunctionResult.
		/// </summary>
		[Fact]
		public void SettingsObjectRoundTripsPlainAndCompressedAndAMissingFileIsAResult()
		{
			NewMapSettings settings = new NewMapSettings();
			settings.CountTerritories = 42;
			settings.PixelGrootte = new Point(640, 480);
			string dir = Path.Combine(Path.GetTempPath(), "belmebex-tests", "settings");

			Assert.True(UtilFile.SerializeObject(settings, Path.Combine(dir, "plain.bin")).Succes);
			Assert.True(UtilFile.SerializeObjectCompressed(settings, Path.Combine(dir, "packed.bin")).Succes);
			NewMapSettings plain = (NewMapSettings)UtilFile.DeSerializeObject(Path.Combine(dir, "plain.bin"), true);
			NewMapSettings packed = (NewMapSettings)UtilFile.DeSerializeObjectCompressed(Path.Combine(dir, "packed.bin"), true);

			Assert.Equal(42, plain.CountTerritories);
			Assert.Equal(new Point(640, 480), packed.PixelGrootte);
			Assert.False(((FunctionResult)UtilFile.DeSerializeObject(Path.Combine(dir, "none.bin"), true)).Succes);
		}

		[Fact]
		public void AnArchiveIsExtractedOnlyInsideItsDestination()
		{
			string dir = Path.Combine(Path.GetTempPath(), "belmebex-tests", "zip");
			string zip = Path.Combine(dir, "maps.zip");
			Directory.CreateDirectory(dir);
			// File.Delete does nothing when the file is absent; clearing it first means the last
			// assertion depends only on this run's extraction.
			File.Delete(Path.Combine(dir, "outside.txt"));
			// Disposing the stream at the end of the using block finishes the archive before
			// ExtractZipFile reads it.
			using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zip)))
			{
				// The second entry name climbs out of the destination through "..". It must not be
				// written beside the archive or stop the first entry from being extracted, and the
				// whole call must still report failure.
				foreach (string name in new string[] { "maps/inside.txt", "../outside.txt" })
				{
					zipStream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(name));
					zipStream.Write(new byte[] { 1 }, 0, 1);
				}
			}

			Assert.False(UtilFile.ExtractZipFile(zip, Path.Combine(dir, "dest")).Succes);
			Assert.True(File.Exists(Path.Combine(dir, "dest", "maps", "inside.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "outside.txt")));
		}

		[Fact]
		public void LinesWithOppositeSlopesCrossAndParallelLinesDoNot()
		{
			// rising is y = x and falling is y = 10 - x, which meet at (5, 5). parallel is y = x +
			// 5 and the last line is y = x - 5, both with slope 1, so neither pairing has a single
			// crossing and EmptyPoint is expected.
			SlopeEquation rising = new SlopeEquation(new Point(0, 0), new Point(10, 10));
			SlopeEquation falling = new SlopeEquation(new Point(0, 10), new Point(10, 0));
			SlopeEquation parallel = new SlopeEquation(new Point(0, 5), new Point(10, 15));

			Assert.Equal(new Point(5, 5), UtilGraphics.CalcSlopeEquationsIntersection(rising, falling));
			Assert.Equal(UtilConstants.EmptyPoint, UtilGraphics.CalcSlopeEquationsIntersection(rising, parallel));
			Assert.Equal(UtilConstants.EmptyPoint, UtilGraphics.CalcSlopeEquationsIntersection(parallel, new SlopeEquation(new Point(0, -5), new Point(20, 15))));
			// two pieces of one vertical line, drawn in opposite directions, meet where they overlap
			Assert.Equal(new Point(5, 10), UtilGraphics.CalcSlopeEquationsIntersection(new SlopeEquation(new Point(5, 0), new Point(5, 10)), new SlopeEquation(new Point(5, 20), new Point(5, 8))));
		}

		[Fact]
		public void SettingsFoldersAreMadeInsideTheDocumentsFolder()
		{
			// Reading this property is expected to create the Maps and Games subfolders, since the
			// test creates neither itself.
			string dir = UtilConstants.Dir_MyDocuments_Belmebex_Absolute;

			Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.GetDirectoryName(dir));
			Assert.True(Directory.Exists(Path.Combine(dir, UtilConstants.DirectoryMaps)));
			Assert.True(Directory.Exists(Path.Combine(dir, UtilConstants.DirectoryGames)));
		}

		[Fact]
		public void HostAndPortSplitAndResolve()
		{
			int port;
			// localhost must resolve to IPAddress.Loopback, the IPv4 address, and the part after
			// the colon becomes port. A missing or non-numeric port yields null.
			Assert.Equal(IPAddress.Loopback, UtilNetwork.SplitToHostAndPort("localhost:8737", out port));
			Assert.Equal(8737, port);
			Assert.Null(UtilNetwork.SplitToHostAndPort("localhost", out port));
			Assert.Null(UtilNetwork.SplitToHostAndPort("localhost:port", out port));
		}
	}
}
