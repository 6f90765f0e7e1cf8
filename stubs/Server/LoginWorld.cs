// Part of the server stand-in: the login server's data (notices, server areas and servers) and the world data sent as ServerConfiguration.
using System;
using System.Collections.Generic;
using System.IO;
using Library;
using Library.MyDrawing;
using Library.Network;
using Library.Network.ServerPackets;
using Library.SystemModels;

namespace Server
{
    public static class LoginWorld
    {
        public static readonly List<GAnnounce> Notices = new List<GAnnounce>
        {
            new GAnnounce { Title = "公告", Titleannounce = "测试服务器公告", Announce = "这是本地测试服务器。\n帐号与角色只保存在内存中，停服后清空。" },
            new GAnnounce { Title = "更新", Titleannounce = "版本更新说明", Announce = "本版本可登录、选择服务器、创建角色并进入游戏。" },
            new GAnnounce { Title = "活动", Titleannounce = "测试活动", Announce = "测试期间没有充值，也没有奖励发放。" },
        };

        // Servers by area: ID is the shown (fake) id, ServerID the real one; the select server's address is filled in per reply.
        public static readonly List<ServerInformation> Servers = new List<ServerInformation>
        {
            new ServerInformation { ServerID = 1, ID = 101, ServerName = "本地一区", ServerAreaName = "推荐服务器", ServerState = ServerState.smoothness },
            new ServerInformation { ServerID = 2, ID = 102, ServerName = "本地二区", ServerAreaName = "推荐服务器", ServerState = ServerState.busy },
            new ServerInformation { ServerID = 3, ID = 201, ServerName = "测试一区", ServerAreaName = "测试服务器", ServerState = ServerState.full },
            new ServerInformation { ServerID = 4, ID = 202, ServerName = "测试二区", ServerAreaName = "测试服务器", ServerState = ServerState.close },
        };

        public static readonly List<MapInfo> Maps = new List<MapInfo>
        {
            new MapInfo { Index = 1, FileName = "0", Description = "比奇城" },
            new MapInfo { Index = 2, FileName = "1", Description = "比奇郊外" },
        };

        public static readonly List<ClientNPCInfo> NPCs = new List<ClientNPCInfo>
        {
            new ClientNPCInfo { Index = 1, Region = 1, MapIndex = 1, Location = new Point(330, 270), Image = 1, NPCName = "杂货商", sellTypeNums = "1" },
            new ClientNPCInfo { Index = 2, Region = 2, MapIndex = 1, Location = new Point(335, 275), Image = 2, NPCName = "铁匠", sellTypeNums = "2,3" },
            new ClientNPCInfo { Index = 3, Region = 3, MapIndex = 1, Location = new Point(320, 260), Image = 3, NPCName = "行会管理员" },
        };

        public static readonly List<ClientItemInfo> Items = new List<ClientItemInfo>
        {
            new ClientItemInfo { Index = 1, ItemName = "金币", ItemType = ItemType.Nothing, Effect = ItemEffect.Gold, StackSize = int.MaxValue },
            new ClientItemInfo { Index = 80, ItemName = "玫瑰花", ItemType = ItemType.Nothing, Image = 80, StackSize = 999, CanStore = true },
            new ClientItemInfo { Index = 2, ItemName = "金创药(小量)", ItemType = ItemType.物品, Price = 50, stats = new Stats { Values = { { Stat.HP, 20 } } }, StackSize = 100, CanAutoPot = true, CanSell = true, CanStore = true, CanDrop = true },
            new ClientItemInfo { Index = 3, ItemName = "木剑", ItemType = ItemType.Weapon, Price = 100, stats = new Stats { Values = { { Stat.MinDC, 2 }, { Stat.MaxDC, 5 } } }, Durability = 4000, StackSize = 1, StartItem = true, CanRepair = true, CanSell = true, CanStore = true, CanDrop = true },
            new ClientItemInfo { Index = 4, ItemName = "布衣(男)", ItemType = ItemType.Armour, RequiredGender = RequiredGender.Male, Price = 100, Durability = 5000, StackSize = 1, StartItem = true, CanSell = true, CanStore = true },
            new ClientItemInfo { Index = 701, ItemName = "青铜头盔", ItemType = ItemType.Helmet, stats = new Stats { Values = { { Stat.MinAC, 1 }, { Stat.MaxAC, 3 } } }, Durability = 3000, StackSize = 1, CanStore = true },
            new ClientItemInfo { Index = 702, ItemName = "金项链", ItemType = ItemType.Necklace, Durability = 3000, StackSize = 1, CanStore = true },
            new ClientItemInfo { Index = 703, ItemName = "铁手镯", ItemType = ItemType.Bracelet, Durability = 3000, StackSize = 1, CanStore = true },
            new ClientItemInfo { Index = 704, ItemName = "金戒指", ItemType = ItemType.Ring, Durability = 3000, StackSize = 1, CanStore = true },
            new ClientItemInfo { Index = 705, ItemName = "布鞋", ItemType = ItemType.Shoes, Durability = 3000, StackSize = 1, CanStore = true },
            new ClientItemInfo { Index = 706, ItemName = "布衣(女)", ItemType = ItemType.Armour, RequiredGender = RequiredGender.Female, Durability = 5000, StackSize = 1, CanStore = true },
            new ClientItemInfo { Index = 60, ItemName = "生命宝石(1级)", ItemType = ItemType.Gem, stats = new Stats { Values = { { Stat.MaxHP, 10 } } }, StackSize = 100, composeGlod = 1000, nextName = "生命宝石(2级)", RemoveGemStoneGlod = 500 },
            new ClientItemInfo { Index = 61, ItemName = "生命宝石(2级)", ItemType = ItemType.Gem, stats = new Stats { Values = { { Stat.MaxHP, 25 } } }, StackSize = 100, composeGlod = 3000, nextName = "生命宝石(3级)", RemoveGemStoneGlod = 1000 },
            new ClientItemInfo { Index = 62, ItemName = "防御宝石(1级)", ItemType = ItemType.Gem, stats = new Stats { Values = { { Stat.MinAC, 2 }, { Stat.MaxAC, 2 } } }, StackSize = 100, composeGlod = 1000, RemoveGemStoneGlod = 500 },
            new ClientItemInfo { Index = 63, ItemName = "打孔钻", ItemType = ItemType.OpenHole, StackSize = 100 },
            new ClientItemInfo { Index = 64, ItemName = "幸运符", ItemType = ItemType.Consumable, StackSize = 100 },
            new ClientItemInfo { Index = 65, ItemName = "黑铁矿", ItemType = ItemType.Consumable, StackSize = 100 },
            new ClientItemInfo { Index = 66, ItemName = "青铜剑", ItemType = ItemType.Weapon, Price = 500, Durability = 6000, StackSize = 1 },
            new ClientItemInfo { Index = 67, ItemName = "重铸符", ItemType = ItemType.Consumable, StackSize = 100 },
            new ClientItemInfo { Index = 40, ItemName = "小飞鞋", ItemType = ItemType.Consumable, Price = 100, StackSize = 100, CanSell = true, CanStore = true },
            new ClientItemInfo { Index = 68, ItemName = "肉", ItemType = ItemType.Nothing, StackSize = 100, CanSell = true, CanStore = true },
        };

        public static readonly List<MonsterInfo> Monsters = new List<MonsterInfo>
        {
            new MonsterInfo { Index = 1, MonsterName = "鸡", AI = 1 },
            new MonsterInfo { Index = 2, MonsterName = "鹿", AI = 1 },
            new MonsterInfo { Index = 3, MonsterName = "骷髅", AI = 2 },
        };

        // The second magic (26, icon 50) is one the auto-combat tab offers a warrior.
        public static readonly List<MagicInfo> Magics = new List<MagicInfo> { new MagicInfo { Index = 1, Icon = 1 }, new MagicInfo { Index = 26, Icon = 50 } };
        public static readonly List<CompanionInfo> Companions = new List<CompanionInfo> { new CompanionInfo { Index = 1 } };
        public static readonly List<CompanionLevelInfo> CompanionLevels = new List<CompanionLevelInfo> { new CompanionLevelInfo { Level = 1 }, new CompanionLevelInfo { Level = 2 } };
        public static readonly List<CompanionSkillInfo> CompanionSkills = new List<CompanionSkillInfo> { new CompanionSkillInfo { Level = 1 } };
        public static readonly List<CastleInfo> Castles = new List<CastleInfo> { new CastleInfo { Index = 1, Name = "沙巴克" } };
        public static readonly List<MapRegion> Regions = new List<MapRegion>
        {
            new MapRegion { Index = 10, Map = Maps[0], PointList = new List<Point> { new Point(320, 260), new Point(340, 280) } },
        };
        public static readonly List<MovementInfo> Movements = new List<MovementInfo> { new MovementInfo { Index = 1 } };
        public static readonly List<StoreInfo> Store = new List<StoreInfo> { new StoreInfo { Index = 1 } };

        // The sections in the order the client reads them, each written as Packet.WriteObject does, then compressed and Base64.
        public static string Configuration()
        {
            Packet[] sections =
            {
                new LoadMapInfo { MapInfos = Maps }, new LoadnPCInfos { nPCInfos = NPCs }, new LoadItemInfo { ItemInfos = Items },
                new LoadMonsterInfo { MonsterInfo = Monsters }, new LoadMagicInfo { MagicInfo = Magics },
                new LoadCompanionInfo { CompanionInfo = Companions }, new LoadCompanionLevelInfo { CompanionLevelInfo = CompanionLevels },
                new LoadCompanionSkillInfo { CompanionSkillInfo = CompanionSkills }, new LoadCastleInfo { CastleInfo = Castles },
                new LoadMapRegion { MapRegion = Regions }, new LoadMovementInfo { MovementInfo = Movements }, new LoadClientStoreInfo { ClientStoreInfo = Store },
            };
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                foreach (Packet section in sections) Packet.WriteObject(writer, section);
                writer.Flush();
                return Convert.ToBase64String(Packet.Compress(stream.ToArray()));
            }
        }
    }
}
