/*
 * Exercises client platform code without a game server: the hot-update bootstrap, asset-bundle
 * loading, background music and small helpers. Each test builds a ClientHarness in a using block,
 * so it is disposed when the test ends. Where a result only appears after Unity runs a frame, the
 * test calls Host.Frame or waits through client.Until before asserting. The assertions read the
 * objects the code builds directly, and the asset-bundle test also checks that Host.Errors stayed
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace Client.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void HotUpdateBootstrapRegistersHelpersHooksAndGeneratedBindings()
        {
            using (new ClientHarness(withServer: false))
            {
                AppDomain domain = new AppDomain();
                LoadILRuntime.InitializeILRuntime(domain);
                // The first nine registrations must come in exactly this order: the seven helper
                // registrations, then the two serializer types. Entries after those nine are only
                // checked for presence.
                Assert.Equal(new[] { "RegisterCrossBindingAdaptorHelper", "RegisterCLRMethodRedirectionHelper", "RegisterMethodDelegateHelper",
                    "RegisterFunctionDelegateHelper", "RegisterDelegateConvertorHelper", "RegisterLitJsonHelper", "RegisterValueTypeBinderHelper",
                    "ProtoBuf.PType", "LitJson.JsonMapper" }, domain.Registrations.Take(9));
                // Take(9) ignores everything past the fixed prefix, so these two checks confirm
                // that generated bindings were registered beyond it.
                Assert.True(domain.Registrations.Contains("System.Type.GetField"));
                Assert.True(domain.Registrations.Contains("UnityEngine.Application.get_persistentDataPath"));

                var logs = new List<string>();
                Action<string, string, LogType> onLog = (text, trace, type) => logs.Add(text);
                // Logging is switched on only for the two calls below. The old setting and the
                // handler are restored in finally, so a failure here leaves neither changed for
                // later tests.
                bool logging = Debug.unityLogger.logEnabled;
                Debug.unityLogger.logEnabled = true;
                Application.logMessageReceived += onLog;
                try
                {
                    // Each call must write exactly one log line. The handler keeps only the
                    // message text and drops the trace and type.
                    new GameObject("Example").AddComponent<ExampleAPI>().ExampleMethod();
                    new GameObject("Generic").AddComponent<GenericExample<JSONTest>>().LogTest();
                }
                finally
                {
                    Application.logMessageReceived -= onLog;
                    Debug.unityLogger.logEnabled = logging;
                }
                // The generic component's line names its type argument, JSONTest, so this checks
                // that the closed generic type reached the method.
                Assert.Equal(new[] { "ExampleAPI::ExampleMethod", "GenericExample::LogTest, and the type of T is JSONTest" }, logs);
            }
        }

        [Fact]
        public void AssetBundlesLoadFromTheLocalBundleFolderAndHandOutAssets()
        {
            using (ClientHarness client = new ClientHarness(withServer: false))
            {
                // The bundle folders are plain directories under LocalABRootPath. A prefab file
                // listing a Text component and an XML file are enough for the loader to produce
                // one asset in each folder.
                string ui = Path.Combine(GameConfigs.LocalABRootPath, "ui"), xml = Path.Combine(GameConfigs.LocalABRootPath, "xml");
                Directory.CreateDirectory(ui);
                Directory.CreateDirectory(xml);
                File.WriteAllText(Path.Combine(ui, "TipsPanel.prefab"), "{\"components\": [\"UnityEngine.UI.Text\"]}");
                File.WriteAllText(Path.Combine(xml, "Guide.xml"), "<guide step=\"1\"/>");

                LoadAssetbundle loader = LoadAssetbundle.instance;
                // The loader hands back all the assets of a bundle as one array. The callbacks
                // file them by name into the loader's own dictionaries, which the lookups below
                // are checked against.
                loader.StartCoroutine(loader.LoadAssetAsync<UnityEngine.Object[]>("ui", assets => { foreach (GameObject go in assets) loader._uiDic[go.name] = go; }));
                loader.StartCoroutine(loader.LoadAssetAsync<UnityEngine.Object[]>("xml", assets => { foreach (TextAsset t in assets) loader._xmlDic[t.name] = t; }));
                // Loading runs as coroutines, so the test waits on the frame loop until each
                // dictionary holds its one asset.
                client.Until(() => loader._uiDic.Count == 1 && loader._xmlDic.Count == 1, "the bundles loaded");

                GameObject tips = loader.getUIObject("TipsPanel");
                Assert.NotNull(tips.GetComponent<Text>());
                // getUIObject hands out a different object from the stored one, and an unknown
                // name yields null rather than throwing.
                Assert.NotSame(loader._uiDic["TipsPanel"], tips);
                Assert.Null(loader.getUIObject("Missing"));
                Assert.Equal("<guide step=\"1\"/>", loader.getXmlAsset("Guide").text);

                var lua = new MemoryStream();
                // A stream set as LuaEnv shows what destroying the loader's object does to it.
                // After the next frame LuaEnv is null and the stream is closed, so CanRead is
                // false.
                UpdateAssetManager.instance.LuaEnv = lua;
                UnityEngine.Object.Destroy(loader.gameObject);
                // Unity carries out Destroy at the end of a frame, so the checks need this frame.
                Host.Frame();
                Assert.Null(UpdateAssetManager.instance.LuaEnv);
                Assert.False(lua.CanRead);
                Assert.Empty(Host.Errors);
            }
        }

        [Fact]
        public void MusicFromTheBgmListPlaysLoopedAtTheConfiguredVolumeAndStops()
        {
            using (ClientHarness client = new ClientHarness(withServer: false))
            {
                // The list entry keeps the file extension, while the clip name checked below has
                // none.
                Assert.Equal("Music/B000.mp3", DXSoundManager.BgmList["LoginMusic"]);
                Config.MusicVolume = 40;
                DXSoundManager.AdjustVolume(SoundType.Music);

                // As the select connection does on StartGate: stop the sounds, open the loading scene.
                DXSoundManager.StopAllSounds();
                // Opening this scene is what starts the music, and the frame lets the scene start
                // it.
                DXControl.ActiveScene = DXManager.InitObject<SelectToGame>();
                Host.Frame();

                AudioSource music = LoadGame.instance.MusicPlayer;
                Assert.True(music.isPlaying);
                Assert.True(music.loop);
                Assert.Equal("Music/B000", music.clip.name);
                // A volume of 40 on the config's 0 to 100 scale becomes 0.4 on the AudioSource,
                // compared to three decimal places.
                Assert.Equal(0.4f, music.volume, 3);
                // Only the music source plays; the sound-effect source stays idle.
                Assert.False(LoadGame.instance.SoundPlayer.isPlaying);

                DXSoundManager.StopAllSounds();
                Assert.False(music.isPlaying);
                // Stopping also empties DXManager's sound list, not just the playing source.
                Assert.Empty(DXManager.SoundList);
            }
        }

        [Fact]
        public void UtilitiesWorkAsTheirCodeSays()
        {
            using (ClientHarness client = new ClientHarness(withServer: false))
            {
                GameObject parent = new GameObject("Rows");
                GameObject row = new GameObject("Row");
                row.transform.SetParent(parent.transform);
                var rows = new List<Image> { row.AddComponent<Image>() };
                // Growing the list from one row to three adds two new Images that keep the name
                // Row and the same parent, so Distinct counts three separate objects.
                Helpers.Constitute(ref rows, 3);
                Assert.Equal(3, rows.Distinct().Count());
                Assert.All(rows, r => Assert.Equal("Row", r.name));
                Assert.All(rows, r => Assert.Same(parent.transform, r.transform.parent));
                Image last = rows[2];
                // Asking for 0 still leaves a single row in the list. Unity's overloaded ==
                // reports a removed row as null only after the frame in which it is destroyed.
                Helpers.Constitute(ref rows, 0);
                Host.Frame();
                Assert.Single(rows);
                Assert.True(last == null);

                // Entries split on the first separator and pairs on the second. The trailing
                // separator adds no empty entry, so "12*3|7*1|" gives exactly two pairs, printed
                // as [12, 3] and [7, 1].
                Assert.Equal(new[] { "[12, 3]", "[7, 1]" }, Helpers.instance.GetItem("12*3|7*1|", "|", "*").Select(kv => kv.ToString()));
                var drawing = Helpers.instance.ColorTurn(new Color(1f, 0.5f, 0f, 1f));
                // Channels scale from 0 to 1 onto 0 to 255 and drop the fraction, so 0.5 gives
                // 127, 1 gives 255 and 0 gives 0. The result is read in A, R, G, B order.
                Assert.Equal(new[] { 255, 255, 127, 0 }, new[] { drawing.A, drawing.R, drawing.G, drawing.B });
                // Converting a point and converting it back must return the same point, (3, 4).
                Assert.Equal(new Vector2Int(3, 4), Helpers.instance.PointTurn(Helpers.instance.PointTurn(new Vector2Int(3, 4))));

                string secret = MD5Tool.Md5Encrypt_Key("账号 user1");
                // Only the shape of the output is fixed: hex digits whose count is a multiple of
                // 16. The value itself is passed as the failure message.
                Assert.True(secret.Length % 16 == 0 && secret.All(Uri.IsHexDigit), secret);
                Assert.Equal("账号 user1", MD5Tool.Md5Decrypt(secret));
                // The last two hex digits are changed, to 00 or to 01 when they already are 00.
                // That change must make decryption return the fixed error text instead of
                // throwing.
                Assert.Equal("无效秘钥", MD5Tool.Md5Decrypt(secret.Substring(0, secret.Length - 2) + (secret.EndsWith("00") ? "01" : "00")));

                Assert.True(LocalData.instance.IsFirstLaunch);
                Assert.False(LocalData.instance.isDownloadAsset);
                LocalData.instance.IsFirstLaunch = false;
                LocalData.instance.isDownloadAsset = true;
                // The setters write through to PlayerPrefs as 0 or 1, and the getter then reads
                // the stored value back.
                Assert.Equal(0, PlayerPrefs.GetInt("IsFirstLaunch"));
                Assert.Equal(1, PlayerPrefs.GetInt("IsDownloadAsset"));
                Assert.False(LocalData.instance.IsFirstLaunch);

                var pooled = new ObjectPoolContainer<GameObject> { Item = row };
                // Consume and Release only toggle Used on the container. Any GameObject serves as
                // the item, so row is reused.
                pooled.Consume();
                Assert.True(pooled.Used);
                pooled.Release();
                Assert.False(pooled.Used);
            }
        }
    }
}
