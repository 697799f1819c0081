using System;
using System.Collections.Generic;

using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Messaging;

using Belmebex.GlobalUtil;
using Belmebex.Resources;

namespace Belmebex.Sound
{
    /// <summary>
    /// Each member's name, lowercased, is used as the name of a sound folder by GetSoundsFromType.
    /// </summary>
    public enum SoundType
    {
        Kreun,
        Marcheren,
        Marcheren_Half,
        Battle,
        Golf,
        Explosion,
        Repair,
        Triumph_1sthalf,
        Triumph_2ndhalf,
        ArmyDie,
        Getting,
        GunShotClose,
        Lost,
        RepairComplete,
        TankFast,
        UpdateScoreMove
       
    }

    public class Player
    {

        #region singleton implementation

        private static Player _singleInstance;
        private bool _mute;

        public bool Mute
        {
            set { _mute = value; }
            get { return _mute; }
        }

        /// <summary>
        /// Gets single instance of the Sound_Player.
        /// </summary>
        /// <returns>Single instance of the Sound_Player object.</returns>
        public static Player GetInstance()
        {
            // Creates the instance lazily on the first call; later calls return the same object,
            // so a Mute value set through it applies to every caller.
            if (_singleInstance == null)
            {
                _singleInstance = new Player();
            }
            return _singleInstance;
        }

        #endregion

        #region singleton instances

        private static UtilResource _utilResource = UtilResource.GetInstance();

        #endregion

        #region instance variables

        /// <summary>
        /// One player is shared by all calls, so each PlaySound replaces the stream set by the
        /// previous call.
        /// </summary>
        private System.Media.SoundPlayer _soundPlayer = new System.Media.SoundPlayer();
        private Random _random = new Random();
        private static readonly bool _noSoundDevice = Environment.OSVersion.Platform == PlatformID.Unix && !System.IO.Directory.Exists("/dev/snd"); // Mono's SoundPlayer loops forever without a device

        #endregion

        #region constructor

        private Player()
        {
        }

        #endregion

        #region private methods

        private Dictionary<string, GenuineChunkedStream> GetSoundsFromType(SoundType type)
        {
            // For example, Marcheren_Half becomes the folder "marcheren_half" under
            // UtilConstants.DirectorySounds.
            string foldername = type.ToString().ToLower();

            return _utilResource.GetSoundsFromDirRelative(System.IO.Path.Combine(UtilConstants.DirectorySounds, foldername));
        }

        private GenuineChunkedStream GetRandomSound(SoundType type)
        {
            Dictionary<string, GenuineChunkedStream> sounds = GetSoundsFromType(type);

            if (sounds.Count == 0)
            {
                return null;
            }

            // Picks an index from 0 to Count - 1, which the loop below counts down; with three
            // sounds and index 2, the third value enumerated is returned.
            int random_key = _random.Next(0, sounds.Count);

            foreach (GenuineChunkedStream stream in sounds.Values)
            {
                if (random_key == 0)
                {
                    // Rewinds so playback starts at the beginning even if an earlier read moved
                    // the stream's position.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    return stream;
                }
                random_key--;
            }
            return null;
        }

        #endregion

        #region public methods

        public void PlaySound(SoundType type, bool aSync)
        {
            // Muted or device-less cases return without touching the player, as does a type whose
            // folder yields no sounds.
            if (_mute || _noSoundDevice)
            {
                return;
            }

            GenuineChunkedStream stream = GetRandomSound(type);
            if (stream == null)
            {
                return;
            }

            _soundPlayer.Stream = stream;
            // Load reads the new stream before either play call.
            _soundPlayer.Load();
            // Play returns at once while the sound plays in the background; PlaySync blocks the
            // caller until the sound ends.
            if (aSync)
            {
                _soundPlayer.Play();
            }
            else
            {
                _soundPlayer.PlaySync();
            }
        }

        #endregion

    }
}
