/*
 * Builds a fixed-size window of check boxes that choose which item types and item grades are
 * picked up, and queues a PickUpSet packet with those choices when the save button is clicked.
 * Awake creates every child control, positions each one relative to the control before it, and
 * attaches a CheckedChanged handler to each visible box. The visible filter boxes, the two master
 * boxes SelAll and Cancel, and Change all share the Checked states and keep them consistent. The
 * "other" box drives four hidden boxes, and the packet carries those four hidden boxes instead of
 * "other" itself.
 */
using UnityEngine;
using Client.Controls;
using UnityEngine.EventSystems;
using Client.UserModels;
using Client.Envir;
using Library.Network.ClientPackets;

namespace Client.Controls
{
    /// <summary>
    /// Owns all of its child controls: Awake creates them and Dispose disposes them and clears
    /// their fields.
    /// </summary>
    public sealed class CompanionPickUp : DXWindow
    {
        #region Properties

        /// <summary>
        /// There are 26 boxes in three roles: 20 visible filters (the 18 type and grade boxes plus
        /// other and Gold), the two master boxes SelAll and Cancel, and the four hidden boxes
        /// Torch, Ore, Flower and Emblem, which only other and SelAll set. The field named System
        /// hides the System namespace inside this class, so Awake qualifies it as this.System.
        /// </summary>
        public DXCheckBox Weapon, Armour, Helmet, Shield, Necklace, Bracelet, Ring, Shoes, Book, Meat, Consumable, ItemPart, DarkStone, System, Poison, Common,
            Superior, Elite, SelAll, Cancel, other, Torch, Ore, Flower, Emblem, Gold;
        public DXLabel PropsPickUpLabel,ItemClassificationLabel;
        public DXButton Savebtn;

        /// <summary>
        /// These three overrides return fixed values to the base DXWindow and take no part in this
        /// window's own logic.
        /// </summary>
        public override WindowType Type
        {
            get { return WindowType.None; }
        }
        public override bool CustomSize
        {
            get { return false; }
        }
        public override bool AutomaticVisiblity
        {
            get { return true; }
        } 
        #endregion
        /// <summary>
        /// Creation order matters for layout, because each box's Location is computed from a box
        /// created before it. The handlers, though, read fields such as Cancel and SelAll only when
        /// an event fires, so those fields can be created later in this method.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            this.gameObject.name = "CompanionPickUp";

            TitleLabel.Text = "拾取设置";
            // The client area is 150 wide by 400 high. The lower-section controls read Size.y
            // after this call, so their positions follow from it.
            SetClientSize(new Vector2Int(150, 400));

            PropsPickUpLabel = DXManager.InitObject<DXLabel>();
            PropsPickUpLabel.Parent = this;
            PropsPickUpLabel.AutoSize = false;
            // The filter section is anchored here. Weapon sits 20 left of this point and 20 below
            // it, at (20, 60), and every box in the left column steps 20 down from the one above
            // it.
            PropsPickUpLabel.Location = new Vector2Int(40, 40);
            PropsPickUpLabel.Size = new Vector2Int(90, 20);
            // The f suffix makes each channel a float between 0 and 1; plain integer division such
            // as 198 / 255 would give 0.
            PropsPickUpLabel.ForeColour = new Color(198 / 255f, 166 / 255f, 99 / 255f);
            PropsPickUpLabel.IsControl = false;
            PropsPickUpLabel.Text = "道具类型过滤";

            Weapon = DXManager.InitObject<DXCheckBox>();
            Weapon.Parent = this;
            Weapon.Label.Text = "武器";
            Weapon.Visible = true;
	        Weapon.IsControl = true;
            // With the label at (40, 40), this places Weapon at (20, 60).
            Weapon.Location = new Vector2Int(PropsPickUpLabel.Location.x - 20, PropsPickUpLabel.Location.y + 20);
            // Every visible filter box uses this same handler pattern. Change first recomputes
            // SelAll from all 20 filters, and then a newly checked box clears Cancel. Unchecking a
            // box never sets Cancel, so Cancel becomes checked only when it is clicked itself.
            Weapon.CheckedChanged += (o, e) =>
            {
                Change();
                if(Weapon.Checked) Cancel.Checked = false;
            };

            Armour = DXManager.InitObject<DXCheckBox>();
            Armour.Parent = this;
            Armour.Label.Text = "盔甲";
            Armour.Visible = true;
            Armour.Location = new Vector2Int(Weapon.Location.x, Weapon.Location.y + 20);
            Armour.CheckedChanged += (o, e) =>
            {
                Change();
                if(Armour.Checked) Cancel.Checked = false;
            };


            Helmet = DXManager.InitObject<DXCheckBox>();
            Helmet.Parent = this;
            Helmet.Label.Text = "头盔";
            Helmet.Visible = true;
            Helmet.Location = new Vector2Int(Armour.Location.x, Armour.Location.y + 20);
            Helmet.CheckedChanged += (o, e) =>
            {
                Change();
                if (Helmet.Checked) Cancel.Checked = false;
            };

            Shield = DXManager.InitObject<DXCheckBox>();
            Shield.Parent = this;
            Shield.Label.Text = "盾牌";
            Shield.Visible = true;
            Shield.Location = new Vector2Int(Helmet.Location.x, Helmet.Location.y + 20);
            Shield.CheckedChanged += (o, e) =>
            {
                Change();
                if (Shield.Checked) Cancel.Checked = false;
            };

           

            Necklace = DXManager.InitObject<DXCheckBox>();
            Necklace.Parent = this;
            Necklace.Label.Text = "项链";
            Necklace.Visible = true;
            Necklace.Location = new Vector2Int(Shield.Location.x, Shield.Location.y + 20);
            Necklace.CheckedChanged += (o, e) =>
            {
                Change();
                if (Necklace.Checked) Cancel.Checked = false;
            };

            Bracelet = DXManager.InitObject<DXCheckBox>();
            Bracelet.Parent = this;
            Bracelet.Label.Text = "手镯";
            Bracelet.Visible = true;
            Bracelet.Location = new Vector2Int(Necklace.Location.x, Necklace.Location.y + 20);
            Bracelet.CheckedChanged += (o, e) =>
            {
                Change();
                if (Bracelet.Checked) Cancel.Checked = false;
            };

            Ring = DXManager.InitObject<DXCheckBox>();
            Ring.Parent = this;
            Ring.Label.Text = "戒指";
            Ring.Visible = true;
            Ring.Location = new Vector2Int(Bracelet.Location.x, Bracelet.Location.y + 20);
            Ring.CheckedChanged += (o, e) =>
            {
                Change();
                if (Ring.Checked) Cancel.Checked = false;
            };

            Shoes = DXManager.InitObject<DXCheckBox>();
            Shoes.Parent = this;
            Shoes.Label.Text = "鞋";
            Shoes.Visible = true;
            // Unlike the other left-column boxes, this one is shifted 14 to the right. Ring is at
            // (20, 180), so Shoes lands at (34, 200).
            Shoes.Location = new Vector2Int(Ring.Location.x + 14, Ring.Location.y + 20);
            Shoes.CheckedChanged += (o, e) =>
            {
                Change();
                if (Shoes.Checked) Cancel.Checked = false;
            };


            Gold = DXManager.InitObject<DXCheckBox>();
            Gold.Parent = this;
            Gold.Label.Text = "金币";
            Gold.Visible = true;
            // The x value comes from Ring rather than Shoes, which undoes the Shoes offset. Gold
            // returns to x = 20 at y = 220.
            Gold.Location = new Vector2Int(Ring.Location.x, Shoes.Location.y + 20);
            Gold.CheckedChanged += (o, e) =>
            {
                Change();
                if (Gold.Checked) Cancel.Checked = false;
            };


            Book = DXManager.InitObject<DXCheckBox>();
            Book.Parent = this;
            Book.Label.Text = "书籍";
            Book.Visible = true;
            // The right column starts at the label's x plus 72, so Book sits at (112, 60), level
            // with Weapon.
            Book.Location = new Vector2Int(PropsPickUpLabel.Location.x + 72, PropsPickUpLabel.Location.y + 20);
            Book.CheckedChanged += (o, e) =>
            {
                Change();
                if (Book.Checked) Cancel.Checked = false;
            };

            Meat = DXManager.InitObject<DXCheckBox>();
            Meat.Parent = this;
            Meat.Label.Text = "肉";
            Meat.Visible = true;
            // The right column's x varies from box to box. Meat is at (126, 80), Consumable at
            // (98, 100) and ItemPart at (84, 120), and DarkStone adds 28 to bring the column back
            // to 112 at y = 140.
            Meat.Location = new Vector2Int(Book.Location.x + 14, Book.Location.y + 20);
            Meat.CheckedChanged += (o, e) =>
            {
                Change();
                if (Meat.Checked) Cancel.Checked = false;
            };

            Consumable = DXManager.InitObject<DXCheckBox>();
            Consumable.Parent = this;
            Consumable.Label.Text = "消耗品";
            Consumable.Visible = true;
            Consumable.Location = new Vector2Int(Meat.Location.x - 28, Meat.Location.y + 20);
            Consumable.CheckedChanged += (o, e) =>
            {
                Change();
                if (Consumable.Checked) Cancel.Checked = false;
            };

            ItemPart = DXManager.InitObject<DXCheckBox>();
            ItemPart.Parent = this;
            ItemPart.Label.Text = "物品碎片";
            ItemPart.Visible = true;
            ItemPart.Location = new Vector2Int(Consumable.Location.x - 14, Consumable.Location.y + 20);
            ItemPart.CheckedChanged += (o, e) =>
            {
                Change();
                if (ItemPart.Checked) Cancel.Checked = false;
            };

            DarkStone = DXManager.InitObject<DXCheckBox>();
            DarkStone.Parent = this;
            DarkStone.Label.Text = "宝石";
            DarkStone.Visible = true;
            DarkStone.Location = new Vector2Int(ItemPart.Location.x + 28, ItemPart.Location.y + 20);
            DarkStone.CheckedChanged += (o, e) =>
            {
                Change();
                if (DarkStone.Checked) Cancel.Checked = false;
            };

            // The this. prefix is needed because a bare System here could be read as the namespace
            // in contexts such as member access. In this class the simple name System already
            // resolves to the field.
            this.System = DXManager.InitObject<DXCheckBox>();
            this.System.Parent = this;
            this.System.Label.Text = "材料";
            this.System.Visible = true;
            this.System.Location = new Vector2Int(DarkStone.Location.x, DarkStone.Location.y + 20);
            this.System.CheckedChanged += (o, e) =>
            {
                Change();
                if (this.System.Checked) Cancel.Checked = false;
            };

            Poison = DXManager.InitObject<DXCheckBox>();
            Poison.Parent = this;
            Poison.Label.Text = "毒药";
            Poison.Visible = true;
            Poison.Location = new Vector2Int(this.System.Location.x, this.System.Location.y + 20);
            Poison.CheckedChanged += (o, e) =>
            {
                Change();
                if (Poison.Checked) Cancel.Checked = false;
            };

            // These four boxes get no label, location or handler and stay invisible. Their Checked
            // values are set only by the other box and by SelAll through other, and the save
            // handler sends them as individual flags.
            Torch = DXManager.InitObject<DXCheckBox>();
            Torch.Parent = this;
            Torch.Visible = false;
            Ore = DXManager.InitObject<DXCheckBox>();
            Ore.Parent = this;
            Ore.Visible = false;
            Flower = DXManager.InitObject<DXCheckBox>();
            Flower.Parent = this;
            Flower.Visible = false;
            Emblem = DXManager.InitObject<DXCheckBox>();
            Emblem.Parent = this;
            Emblem.Visible = false;

            other = DXManager.InitObject<DXCheckBox>();
            other.Parent = this;
            other.Label.Text = "其他";
            other.Visible = true;
            other.Location = new Vector2Int(Poison.Location.x, Poison.Location.y + 20);
            // Change runs before the hidden boxes are updated. Change does not look at the hidden
            // boxes, so this order does not affect SelAll. Checking other checks all four hidden
            // boxes and clears Cancel, and unchecking it clears all four, so the hidden boxes
            // always copy other's state whenever it changes.
            other.CheckedChanged += (o, e) =>
            {
                Change();
                if (other.Checked)
                {
                    
                    Torch.Checked = true;
                    Ore.Checked = true;
                    Flower.Checked = true;
                    Emblem.Checked =true;
                    Cancel.Checked = false;
                }
                else
                {
                    
                    Torch.Checked = false;
                    Ore.Checked = false;
                    Flower.Checked =false;
                    Emblem.Checked =false;
                }
            };


            ItemClassificationLabel = DXManager.InitObject<DXLabel>();
            ItemClassificationLabel.Parent = this;
            ItemClassificationLabel.AutoSize = false;
            // This is measured from the bottom of the window. The grade section then stacks
            // downward: Common at Size.y - 130, Superior at Size.y - 110 and Elite at Size.y - 90,
            // with SelAll and Cancel sharing the row at Size.y - 70.
            ItemClassificationLabel.Location = new Vector2Int(40, Size.y - 150);
            ItemClassificationLabel.Size = new Vector2Int(90, 20);
            ItemClassificationLabel.ForeColour = new Color(198 / 255f, 166 / 255f, 99 / 255f);
            ItemClassificationLabel.IsControl = false;
            ItemClassificationLabel.Text = "道具分级过滤";

            Common = DXManager.InitObject<DXCheckBox>();
            Common.Parent = this;
            Common.Label.Text = "普通物品";
            Common.Visible = true;
            Common.Location = new Vector2Int(ItemClassificationLabel.Location.x, ItemClassificationLabel.Location.y + 20);
            Common.CheckedChanged += (o, e) =>
            {
                Change();
                if (Common.Checked) Cancel.Checked = false;
            };

            Superior = DXManager.InitObject<DXCheckBox>();
            Superior.Parent = this;
            Superior.Label.Text = "高级物品";
            Superior.Visible = true;
            Superior.Location = new Vector2Int(Common.Location.x, Common.Location.y + 20);
            Superior.CheckedChanged += (o, e) =>
            {
                Change();
                if (Superior.Checked) Cancel.Checked = false;
            };

            Elite = DXManager.InitObject<DXCheckBox>();
            Elite.Parent = this;
            Elite.Label.Text = "稀世物品";
            Elite.Visible = true;
            Elite.Location = new Vector2Int(Superior.Location.x, Superior.Location.y + 20);
            Elite.CheckedChanged += (o, e) =>
            {
                Change();
                if (Elite.Checked) Cancel.Checked = false;
            };

            SelAll = DXManager.InitObject<DXCheckBox>();
            SelAll.Parent = this;
            SelAll.Label.Text = "全选";
            SelAll.Visible = true;
            SelAll.Location = new Vector2Int(Elite.Location.x - 20, Elite.Location.y + 20);
            // Only checking SelAll has an effect. When Change or Cancel sets SelAll to false, this
            // handler returns at once, so the other boxes keep their states. For example,
            // unchecking only Weapon clears SelAll but leaves the other 19 filters checked.
            SelAll.CheckedChanged += (o, e) =>
            {
                if (!SelAll.Checked)
                    return;
                

                // This sets all 20 filters to true and sets Cancel to false. Setting other to true
                // also checks the four hidden boxes through other's handler. If setting Checked
                // raises CheckedChanged, each assignment also runs that box's handler and calls
                // Change, and Change only sets SelAll back to true after the final box, Gold, is
                // checked.
                Weapon.Checked=true;Armour.Checked=true;Helmet.Checked=true;Shield.Checked=true;Necklace.Checked=true;Bracelet.Checked=true;Ring.Checked=true;Shoes.Checked=true;Book.Checked=true;Meat.Checked=true;Consumable.Checked=true;ItemPart.Checked=true;DarkStone.Checked=true;this.System.Checked=true;Poison.Checked=true;Common.Checked=true;Superior.Checked=true;Elite.Checked=true;Cancel.Checked =false;other.Checked=true;
                Gold.Checked = true;
            };

            Cancel = DXManager.InitObject<DXCheckBox>();
            Cancel.Parent = this;
            Cancel.Label.Text = "取消";
            Cancel.Visible = true;
            // With Elite at (40, Size.y - 90), this places Cancel at (100, Size.y - 70), on the
            // same row as SelAll at (20, Size.y - 70).
            Cancel.Location = new Vector2Int(Elite.Location.x + 60, Elite.Location.y + 20);
            // Checking Cancel clears all 20 filters and SelAll. Clearing other also clears the
            // four hidden boxes. Unchecking Cancel does nothing.
            Cancel.CheckedChanged += (o, e) =>
            {
                if (!Cancel.Checked)
                    return;
                

                // Each box's handler calls Change as it is cleared, and Change's second branch
                // keeps SelAll false. No box is checked here, so no handler clears Cancel, and
                // Cancel stays checked after the sequence.
                Weapon.Checked=false;Armour.Checked=false;Helmet.Checked=false;Shield.Checked=false;Necklace.Checked=false;Bracelet.Checked=false;Ring.Checked=false;Shoes.Checked=false;Book.Checked=false;Meat.Checked=false;Consumable.Checked=false;ItemPart.Checked=false;DarkStone.Checked=false;this.System.Checked=false;Poison.Checked=false;Common.Checked=false;Superior.Checked=false;Elite.Checked=false;SelAll.Checked=false;other.Checked=false;
                Gold.Checked = false;
            };

            Savebtn = DXManager.InitObject<DXButton>();
            Savebtn.Parent = this;
            Savebtn.Label.Text = "保存设置";
            Savebtn.Size = new Vector2Int(70, 25);
            Savebtn.ButtonType = ButtonType.Default;
            // The save button is pinned 40 above the bottom edge at x = 42, below the SelAll and
            // Cancel row.
            Savebtn.Location = new Vector2Int(42, Size.y - 40);
            Savebtn.MouseClick += Savebtn_MouseClick;
        }
        /// <summary>
        /// In Unity, the last sibling under a parent is drawn above the others. A click anywhere on
        /// the window therefore brings it to the front of its siblings.
        /// </summary>
        public override void OnMouseDown(PointerEventData e)
        {
            base.OnMouseDown(e);
            transform.SetAsLastSibling();
        }
        /// <summary>
        /// Reads the current Checked states only at click time. Nothing is sent while boxes are
        /// being toggled, only when this button is clicked.
        /// </summary>
        private void Savebtn_MouseClick(object sender, PointerEventData e)
        {

            // The packet has 23 flags: the 18 type and grade boxes, the four hidden boxes that
            // stand for other, and Gold, which is sent in the packet field named Nothing. The
            // other box, SelAll and Cancel are not sent themselves.
            CEnvir.Enqueue(new PickUpSet
            {
                Weapon = this.Weapon.Checked,
                Armour = this.Armour.Checked,
                Helmet = this.Helmet.Checked,
                Shield = this.Shield.Checked,
                Necklace = this.Necklace.Checked,
                Bracelet = this.Bracelet.Checked,
                Ring = this.Ring.Checked,
                Shoes = this.Shoes.Checked,
                Book = this.Book.Checked,
                Meat = this.Meat.Checked,
                Consumable = this.Consumable.Checked,
                ItemPart = this.ItemPart.Checked,
                DarkStone = this.DarkStone.Checked,
                System = this.System.Checked,
                Poison = this.Poison.Checked,
                Common = this.Common.Checked,
                Superior = this.Superior.Checked,
                Elite = this.Elite.Checked,

                Torch=this.Torch.Checked,
                Nothing=this.Gold.Checked,
                Ore=this.Ore.Checked,
                Flower=this.Flower.Checked,
                Emblem=this.Emblem.Checked,
            });
            // The window hides itself right after queuing the packet. The controls and their
            // Checked states are kept, so reopening the window shows the last choices.
            Visible = false;
        }
        /// <summary>
        /// Updates SelAll from the 20 visible filters. The two conditions are exact negations of
        /// each other, so exactly one branch runs on each call. Cancel and the hidden boxes are not
        /// part of the test.
        /// </summary>
        public void Change()
        {
            if (this.Weapon.Checked && this.Armour.Checked && this.Helmet.Checked && this.Shield.Checked && this.Necklace.Checked && this.Bracelet.Checked
               && this.Ring.Checked && this.Shoes.Checked && this.Book.Checked && this.Meat.Checked && this.Consumable.Checked && this.ItemPart.Checked &&
               this.DarkStone.Checked && this.System.Checked && this.Poison.Checked && this.Common.Checked && this.Superior.Checked && this.Elite.Checked&&other.Checked&&Gold.Checked)
            {
                // If setting SelAll raises its handler, that handler sets every filter to true
                // again. Every filter is already checked at this point, so the states do not
                // change.
                SelAll.Checked = true;
                Cancel.Checked = false;

            }
            // If any one of the 20 filters is unchecked, SelAll is cleared. SelAll's handler
            // ignores a false value, so this branch never unchecks other boxes.
            if (!this.Weapon.Checked || !this.Armour.Checked || !this.Helmet.Checked || !this.Shield.Checked || !this.Necklace.Checked || !this.Bracelet.Checked
               || !this.Ring.Checked || !this.Shoes.Checked || !this.Book.Checked || !this.Meat.Checked || !this.Consumable.Checked || !this.ItemPart.Checked ||
               !this.DarkStone.Checked || !this.System.Checked || !this.Poison.Checked || !this.Common.Checked || !this.Superior.Checked || !this.Elite.Checked|| !other.Checked||!Gold.Checked)
            {
                SelAll.Checked = false;

            }
        }
        #region Disposable

        /// <summary>
        /// Calls the base disposal first and then, when disposing is true, disposes each child
        /// control that is not yet disposed. Each field is set to null in all cases, so a repeated
        /// call finds null fields and does nothing more.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (Weapon != null)
                {
                    if (!Weapon.IsDisposed)
                        Weapon.Dispose();
                    Weapon = null;
                }
                if (Armour != null)
                {
                    if (!Armour.IsDisposed)
                        Armour.Dispose();
                    Armour = null;
                }
                if (Helmet != null)
                {
                    if (!Helmet.IsDisposed)
                        Helmet.Dispose();
                    Helmet = null;
                }
                if (Shield != null)
                {
                    if (!Shield.IsDisposed)
                        Shield.Dispose();
                    Shield = null;
                }
                if (Necklace != null)
                {
                    if (!Necklace.IsDisposed)
                        Necklace.Dispose();
                    Necklace = null;
                }
                if (Bracelet != null)
                {
                    if (!Bracelet.IsDisposed)
                        Bracelet.Dispose();
                    Bracelet = null;
                }
                if (Ring != null)
                {
                    if (!Ring.IsDisposed)
                        Ring.Dispose();
                    Ring = null;
                }
                if (Shoes != null)
                {
                    if (!Shoes.IsDisposed)
                        Shoes.Dispose();
                    Shoes = null;
                }
                if (Book != null)
                {
                    if (!Book.IsDisposed)
                        Book.Dispose();
                    Book = null;
                }
                if (Meat != null)
                {
                    if (!Meat.IsDisposed)
                        Meat.Dispose();
                    Meat = null;
                }
                if (Consumable != null)
                {
                    if (!Consumable.IsDisposed)
                        Consumable.Dispose();
                    Consumable = null;
                }
                if (ItemPart != null)
                {
                    if (!ItemPart.IsDisposed)
                        ItemPart.Dispose();
                    ItemPart = null;
                }
                if (DarkStone != null)
                {
                    if (!DarkStone.IsDisposed)
                        DarkStone.Dispose();
                    DarkStone = null;
                }
                // Here the unqualified name System resolves to the check box field, not the
                // namespace, because simple-name lookup finds class members before namespaces.
                if (System != null)
                {
                    if (!System.IsDisposed)
                        System.Dispose();
                    System = null;
                }
                if (Poison != null)
                {
                    if (!Poison.IsDisposed)
                        Poison.Dispose();
                    Poison = null;
                }
                if (Common != null)
                {
                    if (!Common.IsDisposed)
                        Common.Dispose();
                    Common = null;
                }
                if (Superior != null)
                {
                    if (!Superior.IsDisposed)
                        Superior.Dispose();
                    Superior = null;
                }
                if (Elite != null)
                {
                    if (!Elite.IsDisposed)
                        Elite.Dispose();
                    Elite = null;
                }
                if (SelAll != null)
                {
                    if (!SelAll.IsDisposed)
                        SelAll.Dispose();
                    SelAll = null;
                }
                if (Cancel != null)
                {
                    if (!Cancel.IsDisposed)
                        Cancel.Dispose();
                    Cancel = null;
                }
                if (PropsPickUpLabel != null)
                {
                    if (!PropsPickUpLabel.IsDisposed)
                        PropsPickUpLabel.Dispose();
                    PropsPickUpLabel = null;
                }
                if (ItemClassificationLabel != null)
                {
                    if (!ItemClassificationLabel.IsDisposed)
                        ItemClassificationLabel.Dispose();
                    ItemClassificationLabel = null;
                }
                if (Savebtn != null)
                {
                    if (!Savebtn.IsDisposed)
                        Savebtn.Dispose();
                    Savebtn = null;
                }
                if (other != null)
                {
                    if (!other.IsDisposed)
                        other.Dispose();
                    other = null;
                }

                // The hidden boxes were parented and created in Awake just like the visible ones,
                // so they are released here in the same way.
                if (Torch != null)
                {
                    if (!Torch.IsDisposed)
                        Torch.Dispose();
                    Torch = null;
                }
                if (Ore != null)
                {
                    if (!Ore.IsDisposed)
                        Ore.Dispose();
                    Ore = null;
                }
                if (Flower != null)
                {
                    if (!Flower.IsDisposed)
                        Flower.Dispose();
                    Flower = null;
                }
                if (Emblem != null)
                {
                    if (!Emblem.IsDisposed)
                        Emblem.Dispose();
                    Emblem = null;
                }
                // Gold is the last field released. After this, every control field that Awake
                // assigned has been cleared.
                if (Gold != null)
                {
                    if (!Gold.IsDisposed)
                        Gold.Dispose();
                    Gold = null;
                }
            }
        }
        #endregion
    }
}
