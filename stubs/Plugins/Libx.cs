// Stands in for the xasset asset manager (libx): assets load through UnityEngine.Resources.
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
        public static AssetRequest LoadAsset(string path, Type type) =>
            new AssetRequest { asset = Resources.Load(Path.ChangeExtension(path, null).Replace('\\', '/'), type) };
    }
}
