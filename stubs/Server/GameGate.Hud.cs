// Part of the server stand-in: the game gate's HUD state (monsters near the character and their blows, attack and pet modes, health, potions, death and revive, open activities, announcements, steps, magics, fly shoes).
using System;
using System.Collections.Generic;
using System.Linq;
using Library;
using Library.MyDrawing;
using Library.SystemModels;
using C = Library.Network.ClientPackets;
using S = Library.Network.ServerPackets;

namespace Server
{
    public sealed partial class GameGate
    {
        public const int MagicDamage = 30, MagicCooldown = 2000;
        public const int AttackDamage = 40, MaxHealth = 100, DailyRevives = 3, ReviveCost = 50000;
        // A live monster next to the character strikes it once a StrikeDelay; a corpse is gone CorpseDelay after the death.
        public const int MonsterDamage = 20, StrikeDelay = 1000, CorpseDelay = 3000;
        public const string DailyRankingKey = "@DailyRanking";
        // The activities that are open now, named by their top-bar icons.
        public readonly List<string> OpenActivities = new List<string>
        {
            "PrepaidImage", "RechargeRankingImage", "TreasureHuntImage", "DailyRankingImage", "FlowerListImage", "ActicityImage",
            "RechargeImage", "GenerousImage", "DayQuotaImage", "SendCityImage", "DungeonImage", "DailyAttendance", "WelfareImage",
            "OnlineRewardsImage", "DailyActivityImage",
        };

        // The connection playing the named character, if it is in the game.
        public GateConnection Player(string name)
        {
            return InGame.FirstOrDefault(c => c.Character.CharacterName == name);
        }

        // An operator's announcement: it runs across the marquee of everyone in the game.
        public void Announce(string message)
        {
            foreach (GateConnection c in InGame)
                c.Enqueue(new S.Marquee { Message = message, Type = MessageType.Announcement });
        }
    }

    public sealed partial class GateConnection
    {
        public AttackMode AttackMode;
        public PetMode PetMode;
        public int Health = GameGate.MaxHealth, RevivesLeft = GameGate.DailyRevives;
        public Point Location = GameGate.StartLocation;
        public int MapIndex = GameGate.MapIndex;
        public bool Dead;
        public readonly List<S.ObjectMonster> Monsters = new List<S.ObjectMonster>();
        public readonly List<ClientUserMagic> Magics = new List<ClientUserMagic>();
        private readonly Dictionary<S.ObjectMonster, DateTime> corpses = new Dictionary<S.ObjectMonster, DateTime>();
        private DateTime nextStrike;
        private bool entered;

        // Once the character is in the game it is told the monsters near it and its modes.
        public override void Process()
        {
            base.Process();
            if (entered && Character != null) Fight();
            if (entered == (Character != null)) return;
            entered = Character != null;
            if (!entered) return;
            // A few of the world's monsters spawn near the character.
            Monsters.Clear();
            for (int i = 0; i < LoginWorld.Monsters.Count; i++)
            {
                MonsterInfo info = LoginWorld.Monsters[i];
                Monsters.Add(new S.ObjectMonster
                {
                    ObjectID = Gate.NewObjectID(), MonsterIndex = info.Index, Health = GameGate.MaxHealth, MaxHealth = GameGate.MaxHealth,
                    Location = new Point(Location.X + 3 + 2 * i, Location.Y + 2), Direction = MirDirection.Left, MasterName = string.Empty,
                });
            }
            foreach (S.ObjectMonster monster in Monsters) Enqueue(monster);
            corpses.Clear();
            Enqueue(new S.UserHealth { Health = Health, MaxHealth = GameGate.MaxHealth });
            // The character knows the world's magics, on the skill bar's first keys in order.
            Magics.Clear();
            for (int i = 0; i < LoginWorld.Magics.Count; i++)
                Magics.Add(new ClientUserMagic { Info = LoginWorld.Magics[i], Set1Key = SpellKey.One + i, NextCast = DateTime.MinValue });
            Enqueue(new S.UserMagics { Magics = Magics });
            Enqueue(new S.AttackModeChanged { Mode = AttackMode });
            Enqueue(new S.PetModeChanged { Mode = PetMode });
        }

        // The monsters next to the character strike it; corpses whose time is up are gone from the map.
        private void Fight()
        {
            foreach (S.ObjectMonster corpse in corpses.Where(c => Time.Now >= c.Value).Select(c => c.Key).ToList()) Remove(corpse);
            if (Time.Now < nextStrike) return;
            nextStrike = Time.Now.AddMilliseconds(GameGate.StrikeDelay);
            foreach (S.ObjectMonster monster in Monsters.Where(m => m.Health > 0 && Functions.Distance(m.Location, Location) <= 1).ToList()) Struck(GameGate.MonsterDamage);
        }

        private void Remove(S.ObjectMonster monster)
        {
            corpses.Remove(monster);
            Monsters.Remove(monster);
            Enqueue(new S.ObjectRemove { ObjectID = monster.ObjectID });
        }

        public void Process(C.ChangeAttackMode p)
        {
            if (Character == null) return;
            AttackMode = p.Mode;
            Enqueue(new S.AttackModeChanged { Mode = AttackMode });
        }

        public void Process(C.ChangePetMode p)
        {
            if (Character == null) return;
            PetMode = p.Mode;
            Enqueue(new S.PetModeChanged { Mode = PetMode });
        }

        public void Process(C.ActivityIcon p)
        {
            if (Character == null) return;
            Enqueue(new S.ActivityIcons { Icons = Gate.OpenActivities.ToList(), DailyRankingKey = GameGate.DailyRankingKey });
        }

        // A blow (a monster's attack): health falls, and at none the character dies.
        public void Struck(int damage)
        {
            if (Character == null || Dead) return;
            Health = Math.Max(0, Health - damage);
            Enqueue(new S.UserStruck { Damage = damage, Health = Health });
            if (Health > 0) return;
            Dead = true;
            Server.Log(Character.CharacterName + " dies");
            Enqueue(new S.UserDied());
        }

        // IsCity false: back in town, free; IsCity true: on the spot, a few times a day, for gold.
        public void Process(C.TownRevive p)
        {
            if (Character == null || !Dead) return;
            if (p.IsCity)
            {
                if (RevivesLeft <= 0) { Enqueue(new S.ReviveFailed { Message = "今日原地复活次数已用完." }); return; }
                if (Gold < GameGate.ReviveCost) { Enqueue(new S.ReviveFailed { Message = "金币不足，无法原地复活." }); return; }
                Gold -= GameGate.ReviveCost;
                RevivesLeft--;
            }
            else Location = GameGate.StartLocation;
            Dead = false;
            Health = GameGate.MaxHealth;
            Enqueue(new S.UserRevived { Location = Location, Health = Health, RevivesLeft = RevivesLeft, Gold = Gold });
        }

        // A step the way asked, from where the character stands.
        public void Process(C.Walk p)
        {
            if (Character == null || Dead) return;
            Location = Step(Location, p.Direction);
            Enqueue(new S.UserLocation { Location = Location, Direction = p.Direction });
        }

        public static Point Step(Point from, MirDirection direction)
        {
            int[] dx = { 0, 1, 1, 1, 0, -1, -1, -1 }, dy = { -1, -1, 0, 1, 1, 1, 0, -1 };
            return new Point(from.X + dx[(int)direction], from.Y + dy[(int)direction]);
        }

        // A blow at the cell the character faces hurts the live monster standing there.
        public void Process(C.Attack p)
        {
            if (Character == null || Dead) return;
            Point front = Step(Location, p.Direction);
            S.ObjectMonster monster = Monsters.FirstOrDefault(m => m.Health > 0 && m.Location.X == front.X && m.Location.Y == front.Y);
            if (monster != null) Wound(monster, GameGate.AttackDamage);
        }

        private void Wound(S.ObjectMonster monster, int damage)
        {
            monster.Health = Math.Max(0, monster.Health - damage);
            Enqueue(new S.ObjectHealth { ObjectID = monster.ObjectID, Health = monster.Health });
            if (monster.Health > 0) return;
            Enqueue(new S.ObjectDied { ObjectID = monster.ObjectID });
            corpses[monster] = Time.Now.AddMilliseconds(GameGate.CorpseDelay);
            MonsterKilled(monster);
        }

        // Collecting from the corpse the character faces: a piece of meat goes into the bag's first free cell and the corpse is gone.
        public void Process(C.Harvest p)
        {
            if (Character == null || Dead) return;
            Point front = Step(Location, p.Direction);
            S.ObjectMonster corpse = Monsters.FirstOrDefault(m => m.Health == 0 && m.Location.X == front.X && m.Location.Y == front.Y);
            int slot = Array.IndexOf(Inventory, null);
            if (corpse == null || slot < 0) return;
            Inventory[slot] = new ClientUserItem { InfoIndex = LoginWorld.Items.First(x => x.ItemName == "肉").Index, Count = 1 };
            Remove(corpse);
            SendInventory();
        }

        // A potion used from the bag: health rises by its HP, up to the maximum, and one fewer is left.
        public void Process(C.ItemUse p)
        {
            if (Character == null || Dead) return;
            ClientUserItem item = Inventory.ElementAtOrDefault(p.Link.Slot);
            ClientItemInfo info = item == null ? null : LoginWorld.Items.FirstOrDefault(x => x.Index == item.InfoIndex);
            if (info == null || !info.stats.Values.TryGetValue(Stat.HP, out int heal)) return;
            Health = Math.Min(GameGate.MaxHealth, Health + heal);
            if (--item.Count <= 0) Inventory[p.Link.Slot] = null;
            Enqueue(new S.UserHealth { Health = Health, MaxHealth = GameGate.MaxHealth });
            SendInventory();
        }

        // A known magic off cooldown hurts the live monster it is cast at; with no target nothing is cast.
        public void Process(C.Magic p)
        {
            if (Character == null || Dead) return;
            ClientUserMagic magic = Magics.FirstOrDefault(m => m.Info.Index == p.MagicIndex);
            if (magic == null || DateTime.UtcNow < magic.NextCast) return;
            S.ObjectMonster monster = Monsters.FirstOrDefault(m => m.Health > 0 && m.ObjectID == p.TargetID);
            if (monster == null)
            {
                Enqueue(new S.HudHint { Message = "没有目标." });
                return;
            }
            magic.NextCast = DateTime.UtcNow.AddMilliseconds(GameGate.MagicCooldown);
            Enqueue(new S.MagicCast { MagicIndex = magic.Info.Index, Cooldown = GameGate.MagicCooldown });
            Wound(monster, GameGate.MagicDamage);
        }

        // A fly shoe from the bag (a plain one, or the stack the client names) takes the character to the map and place asked.
        public void Process(C.FlyingTeleport p)
        {
            if (Character == null || Dead) return;
            MapInfo map = LoginWorld.Maps.FirstOrDefault(m => m.FileName == p.FileName);
            int slot = p.IsBigFly ? p.LinkInfo?.Slot ?? -1 : Array.FindIndex(Inventory, i => i != null && LoginWorld.Items.Any(x => x.Index == i.InfoIndex && x.ItemName == "小飞鞋"));
            ClientUserItem shoes = slot >= 0 && slot < Inventory.Length ? Inventory[slot] : null;
            if (shoes == null || !LoginWorld.Items.Any(x => x.Index == shoes.InfoIndex && x.ItemName.StartsWith("小飞鞋")))
            {
                Enqueue(new S.TeleportFailed { Message = "小飞鞋不足." });
                return;
            }
            if (map == null) return;
            if (--shoes.Count <= 0) Inventory[slot] = null;
            MapIndex = map.Index;
            Location = p.Location;
            Enqueue(new S.UserTeleported { MapIndex = MapIndex, Location = Location });
            SendInventory();
        }
    }
}
