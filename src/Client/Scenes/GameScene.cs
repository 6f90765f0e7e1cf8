// The in-game scene: the map, the player's character and every game window.
using System.Collections.Generic;
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Models;
using Client.Scenes.Views;
using Client.UserModels;
using Library;
using Library.SystemModels;
using UnityEngine;

namespace Client.Scenes
{
    /// <summary>
    /// One scene instance registers itself in the static Game during Awake and clears it on
    /// Dispose. Other code reaches the map, the user and every window through GameScene.Game.
    /// </summary>
    public sealed class GameScene : DXScene
    {
        /// <summary>
        /// Dispose clears this only while it still points at this scene, so a newer scene that has
        /// already taken the field keeps it.
        /// </summary>
        public static GameScene Game;

        public MapControl MapControl;
        /// <summary>
        /// A pass-through to the static MapObject.User, so the scene and the map objects always see
        /// the same character.
        /// </summary>
        public UserObject User { get { return MapObject.User; } set { MapObject.User = value; } }
        public MapObject FocusObject;
        public ClientUserItem MouseItem;
        public MagicInfo MouseMagic;
        public bool ShowMagicLable, Observer;
        public uint NPCID;
        public int StorageSize;
        public DXItemCell SelectedCell;
        /// <summary>
        /// One entry per EquipmentSlot value; the array length is the count of the enum's values.
        /// </summary>
        public ClientUserItem[] Equipment = new ClientUserItem[System.Enum.GetValues(typeof(EquipmentSlot)).Length];
        /// <summary>
        /// Used by UserObject.ProcessTarget under auto-attack, which takes the first magic whose
        /// NextCast has passed and hands its key to UseMagic.
        /// </summary>
        public Dictionary<ClientUserMagic, SpellKey> MagicSpellKey = new Dictionary<ClientUserMagic, SpellKey>();
        /// <summary>
        /// Object data keyed by ObjectID; ProcessPotions reads the user's MaxHealth from here and
        /// does nothing if the user has no entry.
        /// </summary>
        public Dictionary<uint, ClientObjectData> DataDictionary = new Dictionary<uint, ClientObjectData>();

        public DXConfigWindow ConfigBox;
        public DXOptionalBox dXOptionalBox;
        public TopButtonArrayDialog TopButtonArrayBox;
        public MagicBarDialog MagicBarBox;
        public ChatContentDialog ChatContentBox;
        public ChatTextDialog ChatTextBox;
        public NPCDialog NPCBox;
        public NPCCommodity NPCCommodityBox;
        public NPCGoodsDialog NPCGoodsBox;
        public NPCWindow NPCSellBox, NPCRepairBox, NPCRefinementStoneBox, NPCRefineBox, NPCMasterRefineBox, NPCAdoptCompanionBox,
            NPCWeddingRingBox, NPCItemFragmentBox, NPCAccessoryUpgradeBox, NPCAccessoryLevelBox, NPCAccessoryResetBox, NPCWeaponCraftBox,
            NPCCompanionStorageBox;
        public NPCRefineRetrieveDialog NPCRefineRetrieveBox;
        public NPCMountStorageDialog NPCMountStorageBox;
        public StorageDialog StorageBox;
        public WarOrAllianceOrHostility WarOrAllianceOrHostilityBox;
        public GuildMemberDialog GuildMemberBox;
        public BullionDialog BullionBox;
        public InventoryDialog InventoryBox;
        public CharacterDialog CharacterBox;
        public MonsterDialog MonsterBox;
        public MarketPlaceDialog MarketPlaceBox;
        public CompanionDialog CompanionBox;
        public CompanionPickUp CompanionPickUpBox;
        public GroupDialog GroupBox;
        public MagicDialog MagicBox;
        public MapDialog BigMapBox, MiniMapBox;
        public UIForgeDialog UIForgeBox;
        public OnlineRewardsDialog OnlineRewardsBox;
        public GuideDialog GuideBox;
        public UITips TipsBox;
        public DailyActivityDialog DailyActivityBox;
        public DungeonDialog DungeonBox;
        public CreateOrJoinRoomDialog CreateOrJoinRoomBox;
        public UITaskWidgetDialog UITaskWidgetBox;
        public QuestTrackerDialog QuestTrackerBox;
        public QuestTaskDialog QuestTaskBox;
        public RedEnvelopesDialog RedEnvelopesBox;
        public UIFlowerListDialog UIFlowerListBox;
        public ModeDIalog ModeBox;
        public UITitleDialog UITitleBox;
        public UiRechargeDialog UiRechargeBox;
        public UiGenerousGiftDialog UiGenerousGiftBox;
        public UIPrepaidDialog UIPrepaidBox;
        public FriendsDialog FriendsBox;
        public TreasureHuntDialog TreasureHuntBox;
        public SelectDrugDialog SelectDrugBox;
        public HelpDialog HelpBpx;
        public DailyAttendanceDialog DailyAttendanceBox;
        public SandCityWarDialog SandCityWarBox;
        public DayQuotaDialog DayQuotaBox;
        public ControlKeyDialog ControlKeyBox;
        public UIHonourListDialog honourListDialog;
        public ViewPaomaDialog ViewPaomaBox;
        public RechargeRankingDialog RechargeRankingBox;
        public WeChatAttentionDialog WeChatAttentionBox;
        public MountDialog MountBox;
        public PlayerDialog PlayerBox;

        protected override void Awake()
        {
            base.Awake();
            // Game is assigned before any window is created, so anything reached through
            // GameScene.Game during the set-up below sees this scene rather than null.
            Game = this;
            name = "GameScene";
            // The map is created first and parented to the scene; Process forwards each frame to
            // it.
            MapControl = DXManager.InitObject<MapControl>();
            MapControl.Parent = this;

            // The HUD shows at once; every other window is made hidden and opens when asked.
            TopButtonArrayBox = Window<TopButtonArrayDialog>(true);
            MagicBarBox = Window<MagicBarDialog>(true);
            ChatContentBox = Window<ChatContentDialog>(true);
            BullionBox = Window<BullionDialog>(true);
            UITaskWidgetBox = Window<UITaskWidgetDialog>(true);
            QuestTrackerBox = Window<QuestTrackerDialog>(true);
            ControlKeyBox = Window<ControlKeyDialog>(true);
            MiniMapBox = Window<MapDialog>(true);
            ConfigBox = Window<DXConfigWindow>();
            dXOptionalBox = Window<DXOptionalBox>();
            ChatTextBox = Window<ChatTextDialog>();
            NPCBox = Window<NPCDialog>();
            NPCCommodityBox = Window<NPCCommodity>();
            NPCGoodsBox = Window<NPCGoodsDialog>();
            // The thirteen NPC service fields each get their own NPCWindow instance of the same
            // type, so each service has a separate window.
            NPCSellBox = Window<NPCWindow>();
            NPCRepairBox = Window<NPCWindow>();
            NPCRefinementStoneBox = Window<NPCWindow>();
            NPCRefineBox = Window<NPCWindow>();
            NPCMasterRefineBox = Window<NPCWindow>();
            NPCAdoptCompanionBox = Window<NPCWindow>();
            NPCWeddingRingBox = Window<NPCWindow>();
            NPCItemFragmentBox = Window<NPCWindow>();
            NPCAccessoryUpgradeBox = Window<NPCWindow>();
            NPCAccessoryLevelBox = Window<NPCWindow>();
            NPCAccessoryResetBox = Window<NPCWindow>();
            NPCWeaponCraftBox = Window<NPCWindow>();
            NPCCompanionStorageBox = Window<NPCWindow>();
            NPCRefineRetrieveBox = Window<NPCRefineRetrieveDialog>();
            NPCMountStorageBox = Window<NPCMountStorageDialog>();
            StorageBox = Window<StorageDialog>();
            WarOrAllianceOrHostilityBox = Window<WarOrAllianceOrHostility>();
            GuildMemberBox = Window<GuildMemberDialog>();
            InventoryBox = Window<InventoryDialog>();
            CharacterBox = Window<CharacterDialog>();
            // MonsterBox is read by the MouseObject setter and by ProcessTarget's harvest check;
            // it is created hidden like the windows around it.
            MonsterBox = Window<MonsterDialog>();
            MarketPlaceBox = Window<MarketPlaceDialog>();
            CompanionBox = Window<CompanionDialog>();
            CompanionPickUpBox = Window<CompanionPickUp>();
            GroupBox = Window<GroupDialog>();
            MagicBox = Window<MagicDialog>();
            // BigMapBox shares the MapDialog type with the visible MiniMapBox created above, but
            // this one starts hidden.
            BigMapBox = Window<MapDialog>();
            UIForgeBox = Window<UIForgeDialog>();
            OnlineRewardsBox = Window<OnlineRewardsDialog>();
            GuideBox = Window<GuideDialog>();
            TipsBox = Window<UITips>();
            DailyActivityBox = Window<DailyActivityDialog>();
            DungeonBox = Window<DungeonDialog>();
            CreateOrJoinRoomBox = Window<CreateOrJoinRoomDialog>();
            QuestTaskBox = Window<QuestTaskDialog>();
            RedEnvelopesBox = Window<RedEnvelopesDialog>();
            UIFlowerListBox = Window<UIFlowerListDialog>();
            ModeBox = Window<ModeDIalog>();
            UITitleBox = Window<UITitleDialog>();
            UiRechargeBox = Window<UiRechargeDialog>();
            UiGenerousGiftBox = Window<UiGenerousGiftDialog>();
            UIPrepaidBox = Window<UIPrepaidDialog>();
            FriendsBox = Window<FriendsDialog>();
            TreasureHuntBox = Window<TreasureHuntDialog>();
            SelectDrugBox = Window<SelectDrugDialog>();
            HelpBpx = Window<HelpDialog>();
            DailyAttendanceBox = Window<DailyAttendanceDialog>();
            SandCityWarBox = Window<SandCityWarDialog>();
            DayQuotaBox = Window<DayQuotaDialog>();
            honourListDialog = Window<UIHonourListDialog>();
            ViewPaomaBox = Window<ViewPaomaDialog>();
            RechargeRankingBox = Window<RechargeRankingDialog>();
            WeChatAttentionBox = Window<WeChatAttentionDialog>();
            MountBox = Window<MountDialog>();
            PlayerBox = Window<PlayerDialog>();
            // The menu beside the top bar: each button opens or closes its window; in game the settings offer their game tabs.
            DXControl menu = DXManager.InitObject<DXControl>();
            menu.name = "MenuBar";
            menu.Parent = this;
            // The menu is placed right after the top bar's right edge, so TopButtonArrayBox must
            // already exist with its location and size set.
            menu.Location = new Vector2Int(TopButtonArrayBox.Location.x + TopButtonArrayBox.Size.x, TopButtonArrayBox.Location.y);
            // Each entry gives the button's object name, its label and the window it toggles. All
            // four windows have already been created above.
            foreach ((string name, string text, DXWindow window) in new (string, string, DXWindow)[] { ("SettingsButton", "设置", ConfigBox), ("CharacterButton", "角色", CharacterBox), ("BagButton", "背包", InventoryBox), ("GuildButton", "行会", GuildMemberBox) })
            {
                DXButton button = DXManager.InitObject<DXButton>();
                button.name = name;
                // The location is computed from menu.Controls.Count before Parent is assigned.
                // With each button added in turn, the buttons sit at x = 0, 60, 120 and 180.
                button.Location = new Vector2Int(menu.Controls.Count * 60, 0);
                button.Parent = menu;
                button.Label.Text = text;
                // Deconstructed foreach variables are new on each pass, so each lambda toggles its
                // own window and not the last one in the list.
                button.MouseClick += (o, e) => window.Visible = !window.Visible;
            }
            // The graphics, auto-potion and auto-casting tabs get visible tab buttons inside the
            // game.
            ConfigBox.GraphicsTab.TabButton.Visible = ConfigBox.TakeMedicineAutomaticallyTab.TabButton.Visible = ConfigBox.AutomaticCastingTab.TabButton.Visible = true;
            // Made hidden once all exist (as if saved inactive): closing logic runs when an opened window is closed.
            foreach (DXWindow window in hiddenWindows) window.gameObject.SetActive(false);
            // Clearing the list drops the window references once they have been deactivated.
            hiddenWindows.Clear();
        }

        private readonly List<DXWindow> hiddenWindows = new List<DXWindow>();

        /// <summary>
        /// A visible window is left as created. A hidden one is only recorded here and is
        /// deactivated at the end of Awake, after every window exists.
        /// </summary>
        private T Window<T>(bool visible = false) where T : DXWindow
        {
            T window = DXManager.InitObject<T>();
            window.Parent = this;
            if (!visible) hiddenWindows.Add(window);
            return window;
        }

        public override void Process()
        {
            base.Process();
            // Forwards per-frame processing to the map after the base scene's own processing.
            MapControl?.Process();
        }

        public void ReceiveChat(string message, MessageType type)
        {
            // With the chat window absent, the message is dropped.
            ChatContentBox?.ReceiveChat(message, type, 0, 0);
        }

        public void UseMagic(SpellKey key)
        {
            // Nothing is cast with no user or a dead one.
            if (User == null || User.Dead) return;
            // The magic on this key of the skill bar's current set, once its cooldown is over.
            int set = MagicBarBox.SpellSet;
            // SpellSet 1, 2 and 3 compare against Set1Key, Set2Key and Set3Key; any other value,
            // including 0, uses Set4Key. If two magics share a key in the same set, the first one
            // found wins.
            ClientUserMagic magic = User.Magics.Values.FirstOrDefault(x => (set == 1 ? x.Set1Key : set == 2 ? x.Set2Key : set == 3 ? x.Set3Key : x.Set4Key) == key);
            // An unbound key or a magic still on cooldown does nothing.
            if (magic == null || CEnvir.Now < magic.NextCast) return;
            // The magic's info becomes Extra[0], which AttemptAction casts back to MagicInfo for
            // the packet. The cast faces the mouse direction and also records CombatTime.
            User.AttemptAction(new ObjectAction(MirAction.Spell, MapControl.MouseDirection(), User.CurrentLocation, magic.Info));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The static is cleared only on a real dispose and only if no other scene has replaced
            // it.
            if (disposing && Game == this) Game = null;
        }
    }
}
