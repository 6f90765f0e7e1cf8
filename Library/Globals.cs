// The shared game library's global data lists (filled from the login server's ServerConfiguration) and helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Library.MyDrawing;
using Library.SystemModels;

namespace Library
{
    public static class Globals
    {
        /// <summary>
        /// Ordered from smallest to largest; the list is static and mutable, so an Add or Remove
        /// anywhere changes it for every user.
        /// </summary>
        public static List<Size> ValidResolutions = new List<Size> { new Size(1024, 768), new Size(1280, 800), new Size(1366, 768), new Size(1600, 900), new Size(1920, 1080) };

        /// <summary>
        /// Each list starts empty and is shared by the whole process, so lookups such as
        /// GetItemInfo return null until it is filled.
        /// </summary>
        public static List<MapInfo> MapInfoList = new List<MapInfo>();
        public static List<MapRegion> MapRegionList = new List<MapRegion>();
        public static List<MapRegion> MapRegionInfoList = new List<MapRegion>();
        public static List<NPCInfo> NPCInfoList = new List<NPCInfo>();
        public static List<ItemInfo> ItemInfoList = new List<ItemInfo>();
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public static ItemInfo GoldInfo;
        public static List<MonsterInfo> MonsterInfoList = new List<MonsterInfo>();
        public static List<MagicInfo> MagicInfoList = new List<MagicInfo>();
        public static List<CompanionInfo> CompanionInfoList = new List<CompanionInfo>();
        public static List<CompanionLevelInfo> CompanionLevelInfoList = new List<CompanionLevelInfo>();
        public static List<CompanionSkillInfo> CompanionSkillInfoList = new List<CompanionSkillInfo>();
        public static List<CastleInfo> CastleInfoList = new List<CastleInfo>();
        public static List<MovementInfo> MovementInfoList = new List<MovementInfo>();
        public static List<StoreInfo> StoreInfoList = new List<StoreInfo>();
        public static List<TitleInfo> TitleInfoList = new List<TitleInfo>();
        public static List<TreasureHuntInfo> TreasureHuntList = new List<TreasureHuntInfo>();
        public static List<ItemActivyInfo> itemActivyInfosList = new List<ItemActivyInfo>();

        public static ItemInfo GetItemInfo(int index)
        {
            // A linear scan that returns the first match, so with duplicate Index values the
            // earlier entry wins; null if none matches.
            return ItemInfoList.FirstOrDefault(x => x.Index == index);
        }

        public static ItemInfo GetItemInfo(string name)
        {
            // String == is an exact, case-sensitive comparison; null when no item has that name.
            return ItemInfoList.FirstOrDefault(x => x.ItemName == name);
        }
    }

    public static class Functions
    {
        public static int Distance(Point a, Point b)
        {
            // Chebyshev distance, the larger of the two axis gaps, so a diagonal step counts as 1:
            // (0,0) to (3,5) is 5.
            return Math.Max(Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }

        // Copies the public fields of source into target (same type).
        public static void CopyFields<T>(T source, T target)
        {
            // Uses the fields of T, not of the runtime type, so when T is a base class, fields
            // added by a derived class are not copied; reference-typed fields end up shared by
            // both objects, and properties are not copied.
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                f.SetValue(target, f.GetValue(source));
        }
    }

    public static class Time
    {
        /// <summary>
        /// Local time, read fresh on every access.
        /// </summary>
        public static DateTime Now => DateTime.Now;
    }
}
