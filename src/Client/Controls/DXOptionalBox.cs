/*
 * Shows a fixed dialog that hosts an OptionalBox prefab and two buttons for picking one item from
 * a list. Confirm works in one of two modes, chosen by the title text. With the title set in
 * Awake, it sends a GetGam packet built from GridType, ItemIndex, ItemCount and Solt. With any
 * other title, it binds the picked item to the forge synthesis slot numbered OptionalBox.type,
 * locks it there through Lock2 and records it in the matching stuffSynthesis field. Cancel hides
 * the dialog and restores item colours, and setting StuffSynthesis files the value by Lock2 before
 * notifying subscribers.
 */
namespace Client.Controls
{
    using Client.Envir;
    using static Client.Scenes.GameScene;
    using DG.Tweening;
    using Library;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class DXOptionalBox : DXWindow
    {
        public DXButton YesButton;
        public DXButton NoButton;
        public OptionalBox OptionalBox;
        private StuffSynthesis _StuffSynthesis;
        private EventHandler<EventArgs> _StuffSynthesisChanged;
        public GridType GridType;
        /// <summary>
        /// ItemIndex is the picked item's Index, and 0 means nothing is picked; both button
        /// handlers check for that before acting.
        /// </summary>
        public int ItemIndex;
        public int ItemCount;
        public int Solt;
        /// <summary>
        /// There is one field per synthesis slot, filled by Lock2 values 1 to 5 both in the Confirm
        /// loop and in OnStuffSynthesisChanged; Lock2 values outside that range are not stored
        /// anywhere.
        /// </summary>
        public StuffSynthesis stuffSynthesis1;
        public StuffSynthesis stuffSynthesis2;
        public StuffSynthesis stuffSynthesis3;
        public StuffSynthesis stuffSynthesis4;
        public StuffSynthesis stuffSynthesis5;

        protected override void Awake()
        {
            base.Awake();
            this.HasFooter = true;
            this.Movable = false;
            // 0x130 by 0xec is 304 by 236; both button positions below are derived from this size,
            // so it must be set before they are placed.
            base.Size = new Vector2Int(0x130, 0xec);
            this.DrawTexture = true;
            base.gameObject.name = "DXOptionalBox";
            this.TitleLabel.Text = "宝石自选箱";
            this.YesButton = DXManager.InitObject<DXButton>();
            this.YesButton.Parent = this;
            // With width 304 and height 236, Confirm sits at (62, 193) and Cancel at (162, 193),
            // so the two 80-pixel buttons sit 10 pixels either side of the centre line.
            this.YesButton.Location = new Vector2Int((base.Size.x / 2) - 90, base.Size.y - 0x2b);
            this.YesButton.Size = new Vector2Int(80, DXControl.DefaultHeight);
            this.YesButton.Label.Text = "确认";
            this.YesButton.MouseClick += delegate (object o, UnityEngine.EventSystems.PointerEventData e)
            {
                // While the title still holds the text set above, Confirm only sends the selection
                // to the server and leaves the dialog open; any other title runs the local
                // forge-slot path.
                if (this.TitleLabel.Text == "宝石自选箱")
                {
                    CEnvir.Enqueue(new Library.Network.ClientPackets.GetGam { ItemId = this.ItemIndex,Count=this.ItemCount,GridType=this.GridType,Solt=this.Solt });
                }
                else
                {
                    // This runs only if an item is picked and it differs from the current
                    // StuffSynthesis. When StuffSynthesis is null, the nullable comparison int !=
                    // null is true, so any nonzero ItemIndex passes. Picking the same item again
                    // does nothing and leaves the dialog open.
                    if ((this.ItemIndex != 0) && ((this.ItemIndex != ((this.StuffSynthesis != null) ? new int?(this.StuffSynthesis.Index) : null))))
                    {
                        // OptionalBox.type is a 1-based slot number, so type 1 addresses
                        // EquipCompount[0]. The slot's label then reads MinNumber-MaxNumber, for
                        // example 1-3 when MaxNumber is 3.
                        Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].MinNumber = 1;
                        Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipName.text = string.Format("{0}-{1}", Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].MinNumber, Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].MaxNumber);
                        // The colour keeps the image's RGB and only switches alpha: half
                        // transparent while MinNumber is 0, opaque otherwise, which is the branch
                        // taken after the assignment above.
                        if (Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].MinNumber == 0)
                        {
                            Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color = new Color(Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color.r, Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color.g, Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color.b, 0.5f);
                        }
                        else
                        {
                            Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color = new Color(Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color.r, Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color.g, Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].EquipImage.color.b, 1f);
                        }
                        // Scans every inventory cell for an item whose Index equals the picked
                        // ItemIndex. Empty cells are skipped, and if several cells match, the last
                        // one found is bound to the slot.
                        for (int j = 0; j < Game.InventoryBox.Grid.Grid.Length; j++)
                        {
                            if (Game.InventoryBox.Grid.Grid[j].Item != null)
                            {
                                if (Game.InventoryBox.Grid.Grid[j].Item.Index == Game.dXOptionalBox.ItemIndex)
                                {
                                    Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].Item = Game.InventoryBox.Grid.Grid[j].Item;
                                    Game.UIForgeBox.uiForge.UISynthesis.equipStuffs[0].EquipCompount[this.OptionalBox.type - 1].UserItem = Game.InventoryBox.Grid.Grid[j].Item;
                                }
                            }
                        }
                        // A listed item can change hands only if it is free (Lock2 is 0) or
                        // already held by this slot's type; items locked to another slot are left
                        // as they are.
                        foreach (OptionalItem optionalItem in Game.dXOptionalBox.OptionalBox.OptionalItems)
                        {
                            if (Game.dXOptionalBox.ItemIndex == optionalItem.StuffSynthesis.Index)
                            {
                                if ((optionalItem.StuffSynthesis.Lock2 == 0) || (optionalItem.StuffSynthesis.Lock2 == this.OptionalBox.type))
                                {
                                    // The setter fires OnStuffSynthesisChanged before Lock2 is
                                    // written, so that handler sees the old Lock2. For a free item
                                    // that value is 0, so no slot field is set there and the check
                                    // below has to file it.
                                    Game.dXOptionalBox.StuffSynthesis = optionalItem.StuffSynthesis;
                                    optionalItem.StuffSynthesis.Lock2 = this.OptionalBox.type;
                                }
                            }
                            else if ((optionalItem.StuffSynthesis.Lock2 == 0) || (optionalItem.StuffSynthesis.Lock2 == this.OptionalBox.type))
                            {
                                // With islock equal to 1, items other than the picked one that are
                                // free or held by this slot are fully unlocked. This releases the
                                // slot's previous item when a new one is chosen.
                                if (this.OptionalBox.islock == 1)
                                {
                                    optionalItem.StuffSynthesis.Lock1 = 0;
                                    optionalItem.StuffSynthesis.Lock2 = 0;
                                }
                            }
                            // Only items with both Lock1 and Lock2 nonzero are recorded, so an
                            // item whose Lock2 was just set but whose Lock1 is 0 is not stored in
                            // a slot field.
                            if ((optionalItem.StuffSynthesis.Lock1 != 0) && (optionalItem.StuffSynthesis.Lock2 != 0))
                            {
                                switch (optionalItem.StuffSynthesis.Lock2)
                                {
                                    case 1:
                                        this.stuffSynthesis1 = optionalItem.StuffSynthesis;
                                        break;

                                    case 2:
                                        this.stuffSynthesis2 = optionalItem.StuffSynthesis;
                                        break;

                                    case 3:
                                        this.stuffSynthesis3 = optionalItem.StuffSynthesis;
                                        break;

                                    case 4:
                                        this.stuffSynthesis4 = optionalItem.StuffSynthesis;
                                        break;

                                    case 5:
                                        this.stuffSynthesis5 = optionalItem.StuffSynthesis;
                                        break;
                                }
                            }
                        }
                        // The dialog hides only on this path; the server path above keeps it
                        // visible.
                        Game.dXOptionalBox.Visible = false;
                    }
                }
            };
            this.NoButton = DXManager.InitObject<DXButton>();
            this.NoButton.Parent = this;
            this.NoButton.Location = new Vector2Int((base.Size.x / 2) + 10, base.Size.y - 0x2b);
            this.NoButton.Size = new Vector2Int(80, DXControl.DefaultHeight);
            this.NoButton.Label.Text = "取消";
            this.NoButton.MouseClick += delegate (object o, UnityEngine.EventSystems.PointerEventData e)
            {
                // Cancel always hides the dialog and drops any item held on the mouse before
                // colours are restored.
                this.Visible = false;
                Game.MouseItem = null;
                // When Gem is 1, the box resets its own colours through InitColor. Otherwise
                // colours are reset only if a different, nonzero item was picked, using the same
                // test as Confirm.
                if (this.OptionalBox.Gem == 1)
                {
                    this.OptionalBox.InitColor();
                }
                else if ((this.ItemIndex != 0) && ((this.ItemIndex != ((this.StuffSynthesis != null) ? new int?(this.StuffSynthesis.Index) : null))))
                {
                    foreach (OptionalItem optionalItem in Game.dXOptionalBox.OptionalBox.OptionalItems)
                    {
                        // Green marks items locked on both Lock1 and Lock2 and white marks the
                        // rest, so the list shows the committed choices again rather than the
                        // abandoned pick.
                        if ((optionalItem.StuffSynthesis.Lock1 != 0) && (optionalItem.StuffSynthesis.Lock2 != 0))
                        {
                            optionalItem.GetComponent<Image>().color = Color.green;
                        }
                        else
                        {
                            optionalItem.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            };

            // The handlers above read OptionalBox only when clicked, so building the prefab after
            // them works. The loaded prefab must carry an OptionalBox component, or the field
            // stays null.
            GameObject prefabObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UiOptionalBox") as GameObject);
            prefabObject.transform.SetParent(base.transform);
            prefabObject.transform.localPosition = new Vector3(8f, -43f, 0f);
            this.OptionalBox = prefabObject.GetComponent<OptionalBox>();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (this.OptionalBox != null)
            {
                // Destroys the OptionalBox component and clears the reference so that later checks
                // see null.
                UnityEngine.Object.Destroy(this.OptionalBox);
                this.OptionalBox = null;
            }
        }

        /// <summary>
        /// These three overrides report no window type, a non-custom size and AutomaticVisiblity
        /// off to the DXWindow base.
        /// </summary>
        public override UserModels.WindowType Type
        {
            get
            {
                return UserModels.WindowType.None;
            }
        }

        public override bool CustomSize
        {
            get
            {
                return false;
            }
        }

        public override bool AutomaticVisiblity
        {
            get
            {
                return false;
            }
        }

        public StuffSynthesis StuffSynthesis
        {
            get
            {
                return this._StuffSynthesis;
            }
            set
            {
                // The comparison is by reference: assigning the same object again raises nothing,
                // so OnStuffSynthesisChanged runs only on a real change.
                if (this._StuffSynthesis != value)
                {
                    StuffSynthesis oValue = this._StuffSynthesis;
                    this._StuffSynthesis = value;

                    this.OnStuffSynthesisChanged(oValue, value);
                }
            }
        }

        public event EventHandler<EventArgs> StuffSynthesisChanged
        {
            // This is a lock-free add. The handler is combined with the delegate read earlier and
            // published with CompareExchange; if another thread changed the field in the meantime,
            // the returned value differs from original and the loop retries with it.
            add
            {
                EventHandler<EventArgs> original;
                EventHandler<EventArgs> stuffSynthesisChanged = this._StuffSynthesisChanged;
                do
                {
                    original = stuffSynthesisChanged;
                    EventHandler<EventArgs> combined = (EventHandler<EventArgs>)Delegate.Combine(original, value);
                    stuffSynthesisChanged = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._StuffSynthesisChanged, combined, original);
                }
                while (stuffSynthesisChanged != original);
            }
            remove
            {
                // Uses the same retry loop as add but with Delegate.Remove; removing a handler
                // that was never added leaves the list unchanged.
                EventHandler<EventArgs> original;
                EventHandler<EventArgs> stuffSynthesisChanged = this._StuffSynthesisChanged;
                do
                {
                    original = stuffSynthesisChanged;
                    EventHandler<EventArgs> reduced = (EventHandler<EventArgs>)Delegate.Remove(original, value);
                    stuffSynthesisChanged = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._StuffSynthesisChanged, reduced, original);
                }
                while (stuffSynthesisChanged != original);
            }
        }
        public void OnStuffSynthesisChanged(StuffSynthesis oValue, StuffSynthesis nValue)
        {
            // nValue is read here, so StuffSynthesis must not be set to null. Lock2 values 1 to 5
            // select stuffSynthesis1 to 5, and any other value stores nothing.
            switch (nValue.Lock2)
            {
                case 1:
                    this.stuffSynthesis1 = nValue;
                    break;
                case 2:
                    this.stuffSynthesis2 = nValue;
                    break;
                case 3:
                    this.stuffSynthesis3 = nValue;
                    break;
                case 4:
                    this.stuffSynthesis4 = nValue;
                    break;
                case 5:
                    this.stuffSynthesis5 = nValue;
                    break;
            }
            // Subscribers receive EventArgs.Empty without the old or new value, so handlers must
            // read StuffSynthesis themselves.
            if (this._StuffSynthesisChanged != null)
                this._StuffSynthesisChanged(this, EventArgs.Empty);
        }
    }
}
