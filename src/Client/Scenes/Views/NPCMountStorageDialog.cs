/*
 * Shows the HorseTypes list through four reusable rows and a vertical scroll bar. The rows display
 * the part of the list that starts at the scroll value. Callers fill HorseTypes and then call
 * UpdateScrollBar, which also runs whenever the bar's value changes. Only each row's HorseType is
 * reassigned; rows are never recreated.
 */
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Scenes.Views
{
    public sealed class NPCMountStorageDialog : DXWindow
    {
        #region Properties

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
            get { return false; }
        }

        #endregion

        public List<HorseType> HorseTypes = new List<HorseType>();
        private DXVScrollBar ScrollBar;
        public NPCMountStorageRow[] Rows;

        protected override void Awake()
        {
            base.Awake();

            gameObject.name = "NPCMountStorageDialog";

            TitleLabel.Text = "坐骑仓库";

            Movable = false;

            SetClientSize(new Vector2Int(198, 349));

            Rows = new NPCMountStorageRow[4];

            for (int i = 0; i < Rows.Length; i++)
            {
                Rows[i] = DXManager.InitObject<NPCMountStorageRow>();
                Rows[i].Parent = this;
                // Rows are 87 pixels tall with a 1-pixel gap. For example, the fourth row starts 3
                // * 88 = 264 below ClientArea.Y.
                Rows[i].Location = new Vector2Int(ClientArea.X, ClientArea.Y + i * (87 + 1));
            }

            ScrollBar = DXManager.InitObject<DXVScrollBar>();
            ScrollBar.Parent = this;
            ScrollBar.Location = new Vector2Int(ClientArea.Right - 15, ClientArea.Y + 1);
            // A height of 4 * 87 - 1 = 347 spans the rows. VisibleSize 4 with Change 1 scrolls one
            // row at a time.
            ScrollBar.Size = new Vector2Int(14, Rows.Length * 87 - 1);
            ScrollBar.VisibleSize = Rows.Length;
            ScrollBar.Change = 1;
            ScrollBar.ValueChanged += (o, e) => UpdateScrollBar();
        }

        public override void OnMouseDown(PointerEventData e)
        {
            base.OnMouseDown(e);

            // Moves this window to the end of its parent's children, so Unity draws it above its
            // sibling windows.
            transform.SetAsLastSibling();
        }

        public void UpdateScrollBar()
        {
            // MaxValue tracks the current count, so the list must be filled before this is called.
            ScrollBar.MaxValue = HorseTypes.Count;

            for (int i = 0; i < Rows.Length; i++)
            {
                // Rows past the end of the list get HorseType 0. For example, with 6 types and
                // scroll value 3, the rows show entries 3, 4 and 5, and the last row gets 0.
                if (i + ScrollBar.Value >= HorseTypes.Count)
                    Rows[i].HorseType = 0;
                else
                    Rows[i].HorseType = HorseTypes[i + ScrollBar.Value];
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // HorseTypes is cleared and dropped. Rows and the scroll bar are disposed only if
                // they are not already disposed.
                HorseTypes.Clear();
                HorseTypes = null;

                if (Rows != null)
                {
                    for (int i = 0; i < Rows.Length; i++)
                    {
                        if (Rows[i] != null)
                        {
                            if (!Rows[i].IsDisposed)
                                Rows[i].Dispose();

                            Rows[i] = null;
                        }
                    }

                    Rows = null;
                }

                if (ScrollBar != null)
                {
                    if (!ScrollBar.IsDisposed)
                        ScrollBar.Dispose();

                    ScrollBar = null;
                }
            }
        }
    }
}
