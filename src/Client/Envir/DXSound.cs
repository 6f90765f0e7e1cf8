/*
 * Plays one audio clip, loaded from the libx asset system on first use, through LoadGame's shared
 * music player or shared sound player depending on SoundType. Play registers the object in
 * DXManager.SoundList; DisposeSoundBuffer removes it and unloads the clip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.Envir
{
    public sealed class DXSound
    {
        private AudioClip clip;

        public string FileName { get; set; }

        public bool Loop { get; set; }


        public SoundType SoundType { get; set; }

        public DXSound(string fileName, SoundType type)
        {
            FileName = fileName;
            SoundType = type;
        }

        public void PlaySound(string name)
        {
            // The clip is cached, so later calls ignore name and replay the first loaded clip
            // until DisposeSoundBuffer clears it.
            if (clip == null)
            {
                // A missing asset falls back to a fixed music clip.
                if (libx.Assets.LoadAsset(name, typeof(AudioClip)).asset == null)
                {
                    clip = libx.Assets.LoadAsset("Music/B000.mp3", typeof(AudioClip)).asset as AudioClip;
                }
                else
                {
                    clip = libx.Assets.LoadAsset(name, typeof(AudioClip)).asset as AudioClip;
                }
            }

            if (SoundType == SoundType.Music)
            {
                LoadGame.instance.MusicPlayer.clip = clip;
                LoadGame.instance.MusicPlayer.loop = Loop;
                LoadGame.instance.MusicPlayer.Play();
            }
            else
            {
                // The player is shared, so this replaces whatever clip it was playing.
                LoadGame.instance.SoundPlayer.clip = clip;
                LoadGame.instance.SoundPlayer.loop = Loop;
                LoadGame.instance.SoundPlayer.Play();
            }
        }

        public void Play()
        {
            DXManager.SoundList.Add(this);

            PlaySound(FileName);
        }

        public void Stop()
        {
            // Stopping the shared player also silences any other sound of this type.
            if (SoundType == SoundType.Music)
            {
                LoadGame.instance.MusicPlayer.Stop();
            }
            else
            {
                LoadGame.instance.SoundPlayer.Stop();
            }
        }

        public void DisposeSoundBuffer()
        {
            DXManager.SoundList.Remove(this);

            // Clearing the cache makes the next play reload from the given name.
            if (clip != null)
            {
                Resources.UnloadAsset(clip);
                clip = null;
            }
        }
    }
}
