/*
 * Unity start-up component. Awake fits a 1024x768 design resolution to Config.TempSize and stores
 * the result in Config. It then loads the asset libraries, the BGM table and the database, creates
 * the display and sound managers and opens the login scene. Update then drives CEnvir.GameLoop on
 * alternate frames, and OnApplicationQuit unloads what Awake set up.
 */
namespace Client.Envir
{
    using System;
    using System.IO;
    using Client.Scenes;
    using Client.Controls;
    using Library;
    using UnityEngine;

    public class LoadGame : MonoBehaviour
    {

        public Canvas target;
        public UnityEngine.Font font;
        [HideInInspector]
        public static LoadGame instance;
        [HideInInspector]
        public int ScreenWidth;
        [HideInInspector]
        public int ScreenHeight;
        public Texture2D WindowsTexture;
        [HideInInspector]
        public AudioSource SoundPlayer;
        [HideInInspector]
        public AudioSource MusicPlayer;


        void Awake()
        {
            LoadGame.instance = this;
            Application.targetFrameRate = 60;
            Debug.unityLogger.logEnabled = false;
            ScreenWidth = Config.TempSize.x;
            ScreenHeight = Config.TempSize.y;
            int width = 0;
            int height = 0;
            int screenWidth = ScreenWidth;
            int screenHeight = ScreenHeight;
            int designWidth = 1024;
            int designHeight = 0x300;
            float designAspect = ((float)designWidth) / ((float)designHeight);
            float screenAspect = ((float)screenWidth) / ((float)screenHeight);
            // Stretches the design box to the screen's aspect. For a 1920x1080 screen, the aspect
            // 1.777 exceeds 1.333, so designWidth becomes floor(768 * 1.777) = 1365.
            if (designAspect < screenAspect)
                designWidth = Mathf.FloorToInt(designHeight * screenAspect);
            else if (designAspect > screenAspect)
                designHeight = Mathf.FloorToInt(designWidth / screenAspect);
            // A design box narrower than the screen is used as it is (1365x768 above). A larger
            // one is rescaled to 768 lines high, so 800x600 gives floor(800 * 768 / 600) = 1024
            // wide. A screen of exactly 1024x768 meets neither case, so width stays 0 and the
            // Config sizes are left unchanged.
            if ((((float)designWidth) / ((float)screenWidth)) < 1f)
            {
                width = designWidth;
                height = designHeight;
            }
            else if ((designWidth > screenWidth) || (designHeight > screenHeight))
            {
                width = Mathf.FloorToInt(screenWidth * (((float)designHeight) / ((float)screenHeight)));
                height = designHeight;
            }
 
            if ((width > 0) && (height > 0))
            {

                // Width is forced to be even, so 1365 becomes 1364; only an exact 1024x768 result
                // gets a scale of 1.
                if ((width % 2) != 0) width--;
                if (width == 1024 && height == 0x300)
                    Config.SizeSccale = 1;
                else
                    Config.SizeSccale = 1.332031f;
                Config.ScreenSize = new Vector2Int(width, height);
                Config.GameSize = Config.ScreenSize;
            }
            CEnvir.Target = target;
            CEnvir.font = font;
            LoadLibrary();
            GetBgm();
            CEnvir.LoadDatabase();
            DXManager.Create();
            DXSoundManager.Create();
            DXControl.ActiveScene = DXManager.InitObject<LoginScene>();
        }


        void Update()
        {
            // At the 60 fps target, this runs the game loop about 30 times a second.
            if (UnityEngine.Time.frameCount % 2 == 0)
            {
                CEnvir.GameLoop();
            }
            // Runs every 3600 frames, which is about once a minute at 60 fps.
            if (UnityEngine.Time.frameCount%(60*60) == 0)
            {
                GC.Collect();
            }
        }

        public void LoadLibrary()
        {
            string libraryPath = GameConfigs.LocalDataPath;
            string virtualPath = string.Empty;
            // Each library path is rewritten with forward slashes and a .bytes extension, so
            // a\b.Zl becomes a/b.bytes under LocalDataPath. Entries whose file is missing are
            // skipped.
            foreach (var library in Libraries.LibraryList)
            {
                virtualPath = library.Value;
                virtualPath = virtualPath.Replace(@"\", "/");
                virtualPath = virtualPath.Replace(".Zl", ".bytes");
                if (File.Exists(libraryPath + virtualPath))
                    Client.Envir.CEnvir.LibraryList[library.Key] = new MirLibrary(libraryPath + virtualPath);
            }
        }

        void Start()
        {
            LuaTest();
        }
        public void LuaTest()
        {
            Debug.LogError("unity  ++++++++++++++++++++");
        }
        /// <summary>
        /// 初始化播放的BGM
        /// </summary>
        public void GetBgm()
        {
            // All spaces and CRLF pairs are removed before the text is split on '[', so each entry
            // becomes name|value with no spaces. Chunks that do not split into exactly two parts
            // are ignored, and a repeated name overwrites the earlier entry.
            string[] text = Resources.Load<TextAsset>("BgmList").text.Replace(" ", "").Replace("\r\n", "").Split('[');

            foreach (var item in text)
            {
                string[] lineText = item.Split('|');
                if (lineText.Length != 2)
                    continue;

                DXSoundManager.BgmList[lineText[0]] = lineText[1];
            }
        }



        /// <summary>
        /// Releases CEnvir first, then the display manager, then the sound manager.
        /// </summary>
        void OnApplicationQuit()
        {
            CEnvir.Unload();
            DXManager.Unload();
            DXSoundManager.Unload();
            
        }
    }

}
