// Stands in for the client's sound manager: the two shared audio players, the BGM list and volume.
using System.Collections.Generic;

namespace Client.Envir
{
    /// <summary>
    /// Sounds caches one DXSound per SoundIndex. The two AudioSources live on LoadGame.instance,
    /// and every call returns early when that instance is missing.
    /// </summary>
    public static class DXSoundManager
    {
        /// <summary>
        /// The keys are SoundIndex names as strings, such as "LoginMusic", because Play looks them
        /// up with index.ToString().
        /// </summary>
        public static Dictionary<string, string> BgmList = new Dictionary<string, string>();
        private static readonly Dictionary<SoundIndex, DXSound> Sounds = new Dictionary<SoundIndex, DXSound>();

        /// <summary>
        /// An AudioSource is added only when its slot is empty, so calling Create again adds no
        /// more. Volumes are applied once both players exist.
        /// </summary>
        public static void Create()
        {
            LoadGame game = LoadGame.instance;
            if (game == null) return;
            if (game.SoundPlayer == null) game.SoundPlayer = game.gameObject.AddComponent<UnityEngine.AudioSource>();
            if (game.MusicPlayer == null) game.MusicPlayer = game.gameObject.AddComponent<UnityEngine.AudioSource>();
            AdjustVolume(SoundType.Music);
            AdjustVolume(SoundType.System);
        }

        public static void Unload()
        {
            StopAllSounds();
            Sounds.Clear();
        }

        /// <summary>
        /// The first Play of an index builds a looping music DXSound from BgmList, or from
        /// "Music/B000.mp3" when the name is not listed, and caches it. A later change to BgmList
        /// does not affect an index that is already cached.
        /// </summary>
        public static void Play(SoundIndex index)
        {
            if (LoadGame.instance == null) return;
            if (!Sounds.TryGetValue(index, out DXSound sound))
            {
                if (!BgmList.TryGetValue(index.ToString(), out string file)) file = "Music/B000.mp3";
                Sounds[index] = sound = new DXSound(file, SoundType.Music) { Loop = true };
            }
            sound.Play();
        }

        /// <summary>
        /// This empties DXManager.SoundList but leaves the Sounds cache, so Play can reuse the same
        /// DXSound afterwards.
        /// </summary>
        public static void StopAllSounds()
        {
            foreach (DXSound sound in DXManager.SoundList.ToArray())
                if (LoadGame.instance != null) sound.Stop();
            DXManager.SoundList.Clear();
        }

        /// <summary>
        /// Music volume goes to MusicPlayer and every other type to SoundPlayer, each scaled from 0
        /// to 100 down to 0 to 1. For example, a stored 50 gives 0.5.
        /// </summary>
        public static void AdjustVolume(SoundType type)
        {
            LoadGame game = LoadGame.instance;
            if (game == null) return;
            if (type == SoundType.Music)
            {
                if (game.MusicPlayer != null) game.MusicPlayer.volume = Config.MusicVolume / 100f;
            }
            else if (game.SoundPlayer != null) game.SoundPlayer.volume = Config.OtherVolume / 100f;
        }
    }
}
