// Stands in for the client's settings: each property reads PlayerPrefs with its default, and its setter writes it.
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Client.Envir
{
    /// <summary>
    /// Every stored setting's key comes from CallerMemberName, so each key is the property's own
    /// name. For example, the MusicVolume getter calls I(100) with the key "MusicVolume". Renaming
    /// a property changes its key, and the value saved under the old name is no longer read.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Each getter and setter pair shares a name. The setter is told apart by its extra unused
        /// bool, which is why every setter passes true. A bool is stored as 1 or 0 when written,
        /// and any non-zero stored int reads back as true.
        /// </summary>
        private static bool B(bool def, [CallerMemberName] string key = null) => PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
        private static void B(bool value, bool _, [CallerMemberName] string key = null) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        /// <summary>
        /// Ints and floats go through PlayerPrefs unchanged. The default is returned only when the
        /// key has never been written.
        /// </summary>
        private static int I(int def, [CallerMemberName] string key = null) => PlayerPrefs.GetInt(key, def);
        private static void I(int value, bool _, [CallerMemberName] string key = null) => PlayerPrefs.SetInt(key, value);
        private static float F(float def, [CallerMemberName] string key = null) => PlayerPrefs.GetFloat(key, def);
        private static void F(float value, bool _, [CallerMemberName] string key = null) => PlayerPrefs.SetFloat(key, value);
        private static string S(string def, [CallerMemberName] string key = null) => PlayerPrefs.GetString(key, def);
        private static void S(string value, bool _, [CallerMemberName] string key = null) => PlayerPrefs.SetString(key, value);
        /// <summary>
        /// A vector is kept under two int keys. ScreenSize, for example, uses "ScreenSize.x" and
        /// "ScreenSize.y", and each half falls back to its own default on its own.
        /// </summary>
        private static Vector2Int V(Vector2Int def, [CallerMemberName] string key = null) => new Vector2Int(PlayerPrefs.GetInt(key + ".x", def.x), PlayerPrefs.GetInt(key + ".y", def.y));
        private static void V(Vector2Int value, bool _, [CallerMemberName] string key = null) { PlayerPrefs.SetInt(key + ".x", value.x); PlayerPrefs.SetInt(key + ".y", value.y); }
        /// <summary>
        /// A colour is read as four comma-separated floats in invariant culture. Fewer or more
        /// parts, or any part that does not parse, returns the default. An unset key gives an empty
        /// string, which Split turns into one part, so the default is returned. A stored "1,0,0,1"
        /// gives opaque red.
        /// </summary>
        private static Color C(Color def, [CallerMemberName] string key = null)
        {
            string[] parts = PlayerPrefs.GetString(key, string.Empty).Split(',');
            if (parts.Length != 4) return def;
            float[] v = new float[4];
            for (int i = 0; i < 4; i++)
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return def;
            return new Color(v[0], v[1], v[2], v[3]);
        }
        /// <summary>
        /// The four parts are written in invariant culture so the reader's Split on commas and its
        /// invariant parse get back the same values. A culture that writes decimal commas would
        /// otherwise split one float into two parts.
        /// </summary>
        private static void C(Color value, bool _, [CallerMemberName] string key = null) => PlayerPrefs.SetString(key, string.Join(",", value.r.ToString(CultureInfo.InvariantCulture), value.g.ToString(CultureInfo.InvariantCulture), value.b.ToString(CultureInfo.InvariantCulture), value.a.ToString(CultureInfo.InvariantCulture)));

        /// <summary>
        /// This is the current screen size, read live and never stored.
        /// </summary>
        public static Vector2Int TempSize => new Vector2Int(Screen.width, Screen.height);
        /// <summary>
        /// This value is kept only in memory, not in PlayerPrefs, so it starts at 0 on each run.
        /// </summary>
        public static float ProgressBarNumber { get; set; }

        /// <summary>
        /// The scale defaults to 1 until a value is stored.
        /// </summary>
        public static float SizeSccale { get => F(1f); set => F(value, true); }
        /// <summary>
        /// ScreenSize and GameSize have the same 1024 by 768 default but separate keys.
        /// DXManager.SetResolution writes only GameSize.
        /// </summary>
        public static Vector2Int ScreenSize { get => V(new Vector2Int(1024, 768)); set => V(value, true); }
        public static Vector2Int GameSize { get => V(new Vector2Int(1024, 768)); set => V(value, true); }
        public static bool FullScreen { get => B(false); set => B(value, true); }
        /// <summary>
        /// Process(S.SelectLogout) reads PlatFormID, and any non-zero value makes it also sign out
        /// of the channel SDK.
        /// </summary>
        public static int PlatFormID { get => I(0); set => I(value, true); }

        /// <summary>
        /// These network settings fall back to a local address and port until values are stored.
        /// </summary>
        public static bool UseNetworkConfig { get => B(false); set => B(value, true); }
        public static string IPAddress { get => S("127.0.0.1"); set => S(value, true); }
        public static int Port { get => I(7000); set => I(value, true); }
        public static string SignInUrl { get => S("http://127.0.0.1:7300/"); set => S(value, true); }
        public static bool RememberDetails { get => B(false); set => B(value, true); }
        public static string RememberedEMail { get => S(string.Empty); set => S(value, true); }
        public static string RememberedPassword { get => S(string.Empty); set => S(value, true); }

        public static bool InterfaceVersionSelection { get => B(false); set => B(value, true); }
        public static bool ShowItemNames { get => B(true); set => B(value, true); }
        public static bool ShowMonsterNames { get => B(true); set => B(value, true); }
        public static bool ShowPlayerNames { get => B(true); set => B(value, true); }
        public static bool ShowUserHealth { get => B(true); set => B(value, true); }
        public static bool ShowMonsterHealth { get => B(true); set => B(value, true); }
        public static bool ShowDamageNumbers { get => B(true); set => B(value, true); }
        public static bool RightClickDeTarget { get => B(false); set => B(value, true); }
        public static bool MonsterBoxVisible { get => B(true); set => B(value, true); }
        public static bool Pickup { get => B(true); set => B(value, true); }
        public static bool NPCName { get => B(true); set => B(value, true); }
        public static bool EscapeCloseAll { get => B(false); set => B(value, true); }
        /// <summary>
        /// DXSoundManager.AdjustVolume divides both volumes by 100, so the default of 100 gives a
        /// player volume of 1. Nothing here limits the stored range.
        /// </summary>
        public static int MusicVolume { get => I(100); set => I(value, true); }
        public static int OtherVolume { get => I(100); set => I(value, true); }

        public static bool PhoneShowLoaclChat { get => B(true); set => B(value, true); }
        public static bool PhoneShowWhisperChat { get => B(true); set => B(value, true); }
        public static bool PhoneShowGroupChat { get => B(true); set => B(value, true); }
        public static bool PhoneShowGuildChat { get => B(true); set => B(value, true); }
        public static bool PhoneShowGlobalChat { get => B(true); set => B(value, true); }
        public static bool PhoneShowShoutChat { get => B(true); set => B(value, true); }
        public static bool PhoneShowSystemChat { get => B(true); set => B(value, true); }

        /// <summary>
        /// Every chat colour falls back to its Unity colour constant until a valid four-part string
        /// is stored under its name.
        /// </summary>
        public static Color LocalTextColour { get => C(Color.white); set => C(value, true); }
        public static Color GMWhisperInTextColour { get => C(Color.red); set => C(value, true); }
        public static Color WhisperInTextColour { get => C(Color.cyan); set => C(value, true); }
        public static Color WhisperOutTextColour { get => C(Color.cyan); set => C(value, true); }
        public static Color GroupTextColour { get => C(Color.magenta); set => C(value, true); }
        public static Color GuildTextColour { get => C(Color.green); set => C(value, true); }
        public static Color ShoutTextColour { get => C(Color.yellow); set => C(value, true); }
        public static Color GlobalTextColour { get => C(Color.yellow); set => C(value, true); }
        public static Color ObserverTextColour { get => C(Color.white); set => C(value, true); }
        public static Color HintTextColour { get => C(Color.yellow); set => C(value, true); }
        public static Color SystemTextColour { get => C(Color.red); set => C(value, true); }
        public static Color GainsTextColour { get => C(Color.green); set => C(value, true); }
        public static Color AnnouncementTextColour { get => C(Color.blue); set => C(value, true); }

        public static int BloodDrugIndex { get => I(0); set => I(value, true); }
        public static int BlueMedicineIndex { get => I(0); set => I(value, true); }
        public static int ReturnCityIndex { get => I(0); set => I(value, true); }
        /// <summary>
        /// The slider defaults are 50, 50 and 20. Like the other ints, their range is not checked
        /// when they are read or written.
        /// </summary>
        public static int BloodDrugSlider { get => I(50); set => I(value, true); }
        public static int BlueMedicineSlider { get => I(50); set => I(value, true); }
        public static int ReturnCitySlider { get => I(20); set => I(value, true); }
        public static bool Spell1 { get => B(false); set => B(value, true); }
        public static bool Spell2 { get => B(false); set => B(value, true); }
        public static bool Spell3 { get => B(false); set => B(value, true); }
        public static bool Spell4 { get => B(false); set => B(value, true); }
    }
}
