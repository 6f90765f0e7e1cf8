// Stands in for the xasset asset manager (libx): assets load through UnityEngine.Resources (a blank clip where audio is missing).
using System;
using System.IO;
using UnityEngine;

namespace libx
{
    public class AssetRequest
    {
        public UnityEngine.Object asset;
    }

    public static class Assets
    {
        public static AssetRequest LoadAsset(string path, Type type)
        {
            string name = Path.ChangeExtension(path, null).Replace('\\', '/');
            UnityEngine.Object asset = Resources.Load(name, type);
            if (asset == null && type == typeof(AudioClip)) asset = AudioClip.Create(name, 0, 1, 44100, false);
            return new AssetRequest { asset = asset };
        }
    }
}
