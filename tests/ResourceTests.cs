/*
 * Checks the shared resource object against the shipped files: string lookup with placeholder
 * filling, images and icons with image-list indexing, and sound streams for each sound type, which
 * are then played through the player singleton. All tests go through one field, so they read the
 * same instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Belmebex.Resources;
using Belmebex.Sound;
using Xunit;

namespace Belmebex.Tests
{
	public class ResourceTests
	{
		private readonly UtilResource _resource = UtilResource.GetInstance();

		[Fact]
		public void ResourceStringFillsPlaceholdersAndKeepsUnknownText()
		{
			Assert.Equal("3 cards: 12 armies", _resource.GetResourceString("kcarmies", new string[] { "3", "12" }));
			Assert.Equal("You receive 1 army for continents.", _resource.GetResourceString("youreceivecontarmies", new string[] { "1", "army" }));
			Assert.Equal("Unable to connect to host:80", _resource.GetResourceString("{unabletoconnect} host:80"));
			// An unknown brace key is not an error; the text comes back as written.
			Assert.Equal("no such key {nokey}", _resource.GetResourceString("no such key {nokey}"));
			Assert.Equal("Players", _resource.GetResourceStringFast("Players"));
			Assert.Equal(string.Empty, _resource.GetResourceStringFast(""));
		}

		[Fact]
		public void ImagesAndTheIconLoadFromTheShippedFiles()
		{
			Bitmap army = (Bitmap)_resource.GetImage("icons/belmebex/army.ico");
			Assert.Equal(new Size(16, 16), army.Size);
			Assert.IsType<Bitmap>(_resource.GetImage("images/belmebex/repair/1.png"));

			int index = _resource.GetImageListIndex("icons/belmebex/players/ai.ico");
			// The index is stable for a path, and a different path gets a different index.
			Assert.Equal(index, _resource.GetImageListIndex("icons/belmebex/players/ai.ico"));
			Assert.NotEqual(index, _resource.GetImageListIndex("icons/belmebex/players/human.ico"));
			Assert.True(_resource.ImageList.Images.Count > index);

			using (Icon icon = new Icon(_resource.GetResourceStream("icons/common/app.ico")))
			{
				Assert.Equal(16, icon.Width);
			}
			// A missing file gives null rather than an exception.
			Assert.Null(_resource.GetResourceStream("icons/common/none.ico"));
		}

		[Fact]
		public void EverySoundTypeHasASoundAndPlaysWithoutADevice()
		{
			Assert.Empty(_resource.GetSoundsFromDirRelative("sounds\\nosuchfolder"));
			foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
			{
				foreach (Stream sound in _resource.GetSoundsFromDirRelative("sounds\\" + type.ToString().ToLower()).Values)
				{
					byte[] riff = new byte[4];
					// Seeking to the start and reading twice shows the stream can be rewound and
					// read again.
					for (int i = 0; i < 2; i++)
					{
						sound.Seek(0, SeekOrigin.Begin);
						Assert.Equal(4, sound.Read(riff, 0, 4));
						Assert.Equal("RIFF", Encoding.ASCII.GetString(riff));
					}
				}
				// Each sound type's folder must hold exactly one file.
				Assert.Single(_resource.GetSoundsFromDirRelative("sounds\\" + type.ToString().ToLower()));
				Player.GetInstance().PlaySound(type, false);
				// Both flag values are tried; the test passes as long as neither call throws, even
				// with no audio device.
				Player.GetInstance().PlaySound(type, true);
			}
		}
	}
}
