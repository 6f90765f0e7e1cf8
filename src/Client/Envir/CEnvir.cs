// Stands in for the client's environment: shared state, the game connection and the loop run from LoadGame.
using System;
using System.Collections.Generic;
using System.IO;
using Client.Controls;
using Client.Envir.LoginEnvir;
using Client.Envir.SelectEnvir;
using Client.Scenes;
using Library;
using Library.Network;
using UnityEngine;

namespace Client.Envir
{
    /// <summary>
    /// All state here is static and lasts for the whole process. Connection is the game-gate
    /// connection that Enqueue, GameLoop, ReturnToLogin and Unload go through.
    /// </summary>
    public static class CEnvir
    {
        public static Canvas Target;
        public static UnityEngine.Font font;
        /// <summary>
        /// Now is refreshed only at the start of GameLoop, so everything processed in one frame
        /// sees the same time. Before the first loop it holds the time the class was loaded.
        /// </summary>
        public static DateTime Now { get; private set; } = DateTime.Now;
        public static GameStage Stage { get; set; }
        public static CConnection Connection { get; set; }
        public static object Storage { get; set; }
        public static bool StopConnection { get; set; }
        public static bool Banned { get; set; }
        public static bool WrongVersion { get; set; }
        public static bool Shift { get; set; }

        public static string LoginID { get; set; }
        public static int SessionID { get; set; }
        public static int TOMKey { get; set; }
        public static int ServerID { get; set; }
        public static int FakeServerID { get; set; }
        public static string ServerName { get; set; }
        public static string Name { get; set; }
        public static string IPAddress { get; set; }
        public static int Port { get; set; }

        /// <summary>
        /// The static constructor fills this dictionary with one MirLibrary for every LibraryFile
        /// value.
        /// </summary>
        public static Dictionary<LibraryFile, MirLibrary> LibraryList = new Dictionary<LibraryFile, MirLibrary>();

        static CEnvir()
        {
            // A LibraryFile value with no entry in Libraries.LibraryList gets its enum name as its
            // file name. A value that has an entry, such as ArrowQ, gets its path instead.
            foreach (LibraryFile file in Enum.GetValues(typeof(LibraryFile)))
                LibraryList[file] = new MirLibrary(Libraries.LibraryList.TryGetValue(file, out string path) ? path : file.ToString());
        }

        /// <summary>
        /// The mouse position is truncated to whole units, using Unity's screen origin at the
        /// bottom left.
        /// </summary>
        public static Vector2Int MouseLocation => new Vector2Int((int)Input.mousePosition.x, (int)Input.mousePosition.y);

        public static float FontSize(float size)
        {
            return size;
        }

        /// <summary>
        /// When there is no game connection, the packet is dropped.
        /// </summary>
        public static void Enqueue(Packet packet)
        {
            Connection?.Enqueue(packet);
        }

        public static void LoadDatabase()
        {
        }

        /// <summary>
        /// Each frame runs in this order: refresh the time, then the login connection, then the
        /// select connection (which gets the same Now), then the game connection, then the active
        /// scene. Packets received in a frame are handled before the scene processes that frame.
        /// </summary>
        public static void GameLoop()
        {
            Now = DateTime.Now;
            LOGEnvir.Connection?.Process();
            SEEnvir.Now = Now;
            SEEnvir.Connection?.Process();
            Connection?.Process();
            if (DXControl.ActiveScene != null && !DXControl.ActiveScene.IsDisposed)
                DXControl.ActiveScene.Process();
        }

        public static void ReturnToLogin()
        {
            // Connection is set to null before Disconnect runs. CConnection.Disconnect then sees
            // it is no longer current and shows no disconnect box.
            CConnection connection = Connection;
            Connection = null;
            connection?.Disconnect();
            if (DXControl.ActiveScene != null && !DXControl.ActiveScene.IsDisposed)
                DXControl.ActiveScene.Dispose();
            DXSoundManager.StopAllSounds();
            DXControl.ActiveScene = DXManager.InitObject<LoginScene>();
        }

        /// <summary>
        /// Any failure in creating the folder or appending the text is swallowed. Because of this,
        /// the exception handler that calls SaveError can never throw in turn.
        /// </summary>
        public static void SaveError(string ex)
        {
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "Errors.txt"), $"{Now}: {ex}{Environment.NewLine}");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each connection is taken out of its static slot before it is disconnected. This is the
        /// same order ReturnToLogin uses, and it keeps CConnection.Disconnect from showing its box.
        /// </summary>
        public static void Unload()
        {
            LOGEnvir.Unload();
            SeleConnection select = SEEnvir.Connection;
            SEEnvir.Connection = null;
            select?.Disconnect();
            CConnection connection = Connection;
            Connection = null;
            connection?.Disconnect();
        }
    }
}
