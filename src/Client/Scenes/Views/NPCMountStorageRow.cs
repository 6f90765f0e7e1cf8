// One row of the NPC mount storage: shows a stored mount.
using Client.Controls;
using Client.Envir;
using Library;

namespace Client.Scenes.Views
{
    public sealed class NPCMountStorageRow : DXControl
    {
        public DXLabel NameLabel;
        private HorseType _HorseType;

        /// <summary>
        /// None hides the row; any other type shows it with its enum name.
        /// </summary>
        public HorseType HorseType
        {
            get { return _HorseType; }
            set
            {
                _HorseType = value;
                Visible = value != HorseType.None;
                // Before Awake has created the label, only the value and visibility change.
                if (NameLabel != null) NameLabel.Text = value.ToString();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Rows have a fixed size of 180 by 87.
            Size = new UnityEngine.Vector2Int(180, 87);
            NameLabel = DXManager.InitObject<DXLabel>();
            NameLabel.Parent = this;
        }
    }
}
