// Stands in for the client's display manager: makes controls under the canvas, keeps the sound list, screen settings, key input.
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Controls;
using UnityEngine;

namespace Client.Envir
{
    public static class DXManager
    {
        public static List<DXSound> SoundList = new List<DXSound>();
        private static GameObject KeyPump;
        private static readonly KeyCode[] Keys = ((KeyCode[])Enum.GetValues(typeof(KeyCode))).Distinct().ToArray();

        public static T InitObject<T>() where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            if (CEnvir.Target != null) go.transform.SetParent(CEnvir.Target.transform, false);
            return go.AddComponent<T>();
        }

        public static void Create()
        {
            if (KeyPump != null) return;
            KeyPump = new GameObject("DXManager");
            UnityEngine.Object.DontDestroyOnLoad(KeyPump);
            KeyPump.AddComponent<KeyInput>();
        }

        public static void Unload()
        {
            foreach (DXSound sound in SoundList.ToArray())
                sound.DisposeSoundBuffer();
            SoundList.Clear();
            if (KeyPump != null) UnityEngine.Object.Destroy(KeyPump);
            KeyPump = null;
        }

        public static void ToggleFullScreen()
        {
            Config.FullScreen = !Config.FullScreen;
            Screen.fullScreen = Config.FullScreen;
        }

        public static void SetResolution(Vector2Int size)
        {
            Config.GameSize = size;
            Screen.SetResolution(size.x, size.y, Config.FullScreen);
            if (DXControl.ActiveScene != null) DXControl.ActiveScene.Size = size;
        }

        // Hands each key pressed this frame to the active scene, which passes it down its visible controls. Escape (Android's
        // back key) asks the channel SDK to exit, unless the config window is open and takes it.
        private class KeyInput : MonoBehaviour
        {
            private void Update()
            {
                DXControl scene = DXControl.ActiveScene;
                if (scene == null || scene.IsDisposed || !Input.anyKeyDown) return;
                if (Input.GetKeyDown(KeyCode.Escape) && DXConfigWindow.ActiveConfig?.IsVisible != true) SDKManager.instance.sdkInterface.Exit();
                foreach (KeyCode key in Keys)
                    if (key != KeyCode.None && Input.GetKeyDown(key)) scene.OnKeyDown(key);
            }
        }
    }
}
