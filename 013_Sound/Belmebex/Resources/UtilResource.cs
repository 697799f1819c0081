using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Belikov.GenuineChannels.Messaging;
using Belmebex.GlobalUtil;

namespace Belmebex.Resources
{
    /// <summary>
    /// Serves the program's resources (texts, images, icons, sounds) from the folder 'resources' next to the program.
    /// </summary>
    public class UtilResource
    {

        #region singleton implementation

        private static UtilResource _singleInstance;
        private static readonly object _lock = new object();

        /// <summary>
        /// Gets single instance of the UtilResource.
        /// </summary>
        /// <returns>Single instance of the UtilResource object.</returns>
        public static UtilResource GetInstance()
        {
            // The lock ensures first calls from several threads create only one instance.
            lock (_lock)
            {
                if (_singleInstance == null)
                {
                    _singleInstance = new UtilResource();
                }
                return _singleInstance;
            }
        }

        #endregion

        #region instance variables

        private readonly string _dirResources;
        /// <summary>
        /// Keys are compared ignoring case, both when reading the file and when looking texts up.
        /// </summary>
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Image> _images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> _imageListIndices = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Sounds are cached per folder, and every caller gets the same stream objects.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, GenuineChunkedStream>> _sounds = new Dictionary<string, Dictionary<string, GenuineChunkedStream>>(StringComparer.OrdinalIgnoreCase);
        private ImageList _imageList;

        #endregion

        #region constructor

        private UtilResource()
        {
            // The folder is found from the program's base directory, not the current working
            // directory.
            _dirResources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources");

            string fileStrings = Path.Combine(_dirResources, "strings.txt");
            if (File.Exists(fileStrings))
            {
                foreach (string line in File.ReadAllLines(fileStrings, Encoding.UTF8))
                {
                    int separator = line.IndexOf('=');
                    // Lines starting with '#' are comments. Lines without '=' or with nothing
                    // before it are skipped. A later duplicate key overwrites an earlier one.
                    if (line.StartsWith("#") || separator <= 0)
                    {
                        continue;
                    }
                    // Only the key is trimmed: "greet = Hi\nyou" gives key "greet" and value "
                    // Hi", a newline, then "you".
                    _strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", Environment.NewLine);
                }
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// The image list shared by the lists and combo boxes; GetImageListIndex adds to it.
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                lock (_lock)
                {
                    if (_imageList == null)
                    {
                        _imageList = new ImageList();
                        _imageList.ColorDepth = ColorDepth.Depth32Bit;
                        _imageList.ImageSize = new Size(16, 16);
                    }
                    return _imageList;
                }
            }
        }

        #endregion

        #region private methods

        private string GetPath(string relPath)
        {
            return UtilPath.Combine(_dirResources, relPath);
        }

        private static Image LoadImage(string file)
        {
            if (!File.Exists(file))
            {
                // A missing file yields a blank image instead of an exception.
                return new Bitmap(16, 16);
            }
            // Reading the bytes first leaves the file unlocked. The stream is not disposed,
            // because a Bitmap needs its stream for as long as it lives.
            MemoryStream stream = new MemoryStream(File.ReadAllBytes(file));
            if (file.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
            {
                using (Icon icon = new Icon(stream))
                {
                    // ToBitmap makes its own bitmap, so the icon can be disposed here.
                    return icon.ToBitmap();
                }
            }
            return new Bitmap(stream);
        }

        /// <summary>
        /// Replaces each {key} in the text by the text of that key; unknown keys stay as they are.
        /// </summary>
        private string ReplaceTokens(string text)
        {
            int start = text.IndexOf('{');
            while (start >= 0)
            {
                int end = text.IndexOf('}', start + 1);
                if (end < 0)
                {
                    break;
                }
                string value;
                if (_strings.TryGetValue(text.Substring(start + 1, end - start - 1), out value))
                {
                    text = text.Substring(0, start) + value + text.Substring(end + 1);
                    // The search resumes after the inserted value, so that text is never expanded
                    // again. With a = "{b}", "{a}x" becomes "{b}x" and stops there.
                    end = start + value.Length - 1;
                }
                // For an unknown key, end is still its '}', so the search moves past it.
                start = text.IndexOf('{', end + 1);
            }
            return text;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the text of a key; text that is no key comes back with its {key} parts replaced.
        /// </summary>
        public string GetResourceString(string key)
        {
            if (key == null)
            {
                return string.Empty;
            }
            string value;
            // A string that is not a key is treated as text that may contain {key} tokens.
            return _strings.TryGetValue(key, out value) ? value : ReplaceTokens(key);
        }

        /// <summary>
        /// Gets the text of a key with {0}, {1}, ... filled by the arguments (arguments that are keys are translated).
        /// </summary>
        public string GetResourceString(string key, params string[] args)
        {
            string text = GetResourceString(key);
            for (int i = 0; args != null && i < args.Length; i++)
            {
                // Arguments are translated too, and each {i} is replaced wherever it occurs.
                text = text.Replace("{" + i + "}", GetResourceString(args[i]));
            }
            return text;
        }

        /// <summary>
        /// Same as GetResourceString(key): the texts are held in a dictionary already.
        /// </summary>
        public string GetResourceStringFast(string key)
        {
            return GetResourceString(key);
        }

        /// <summary>
        /// Gets an image (icons come as Bitmap) from the resources; a missing one is a blank 16x16 bitmap.
        /// </summary>
        public Image GetImage(string relPath)
        {
            lock (_images)
            {
                Image image;
                if (!_images.TryGetValue(relPath, out image))
                {
                    image = LoadImage(GetPath(relPath));
                    // Missing files are cached as well, as their blank bitmap, for the life of the
                    // instance.
                    _images[relPath] = image;
                }
                return image;
            }
        }

        /// <summary>
        /// Gets an image from a file relative to the program folder (not cached).
        /// </summary>
        public Image GetImageFromFile(string relPath)
        {
            return LoadImage(UtilPath.Combine(AppDomain.CurrentDomain.BaseDirectory, relPath));
        }

        /// <summary>
        /// Gets the index of an image in ImageList, adding it on its first request.
        /// </summary>
        public int GetImageListIndex(string relPath)
        {
            lock (_imageListIndices)
            {
                int index;
                if (!_imageListIndices.TryGetValue(relPath, out index))
                {
                    ImageList.Images.Add(GetImage(relPath));
                    // The new image is last in the list, so its index is Count - 1.
                    index = ImageList.Images.Count - 1;
                    _imageListIndices[relPath] = index;
                }
                return index;
            }
        }

        /// <summary>
        /// Gets a new stream on a resource file, or null if there is no such file.
        /// </summary>
        public Stream GetResourceStream(string relPath)
        {
            string file = GetPath(relPath);
            // Each call returns a new stream that the caller owns.
            return File.Exists(file) ? new MemoryStream(File.ReadAllBytes(file)) : null;
        }

        /// <summary>
        /// Gets the sounds of a resource folder by file name (empty when the folder is missing).
        /// </summary>
        public Dictionary<string, GenuineChunkedStream> GetSoundsFromDirRelative(string relDir)
        {
            lock (_sounds)
            {
                Dictionary<string, GenuineChunkedStream> sounds;
                if (!_sounds.TryGetValue(relDir, out sounds))
                {
                    sounds = new Dictionary<string, GenuineChunkedStream>();
                    string dir = GetPath(relDir);
                    if (Directory.Exists(dir))
                    {
                        // Only .wav files directly in the folder are read, not those in
                        // subfolders.
                        foreach (string file in Directory.GetFiles(dir, "*.wav"))
                        {
                            GenuineChunkedStream stream = new GenuineChunkedStream(false);
                            byte[] bytes = File.ReadAllBytes(file);
                            stream.Write(bytes, 0, bytes.Length);
                            // The inner dictionary uses the default comparer, so file names are
                            // case-sensitive here.
                            sounds[Path.GetFileName(file)] = stream;
                        }
                    }
                    // A missing folder is cached as an empty dictionary.
                    _sounds[relDir] = sounds;
                }
                return sounds;
            }
        }

        #endregion

    }
}
