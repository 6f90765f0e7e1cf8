/*
 * Builds a fixed-size revive window that cannot be moved, with two buttons and two text labels,
 * and tears them down on dispose. Awake creates each child through DXManager.InitObject, parents
 * it to the window and positions it in window coordinates. Each button's click handler queues a
 * TownRevive packet on CEnvir, and the two handlers differ only in their IsCity flag. Dispose
 * releases the four children and clears their fields.
 */
using System;
using Client.Envir;
using Library.Network.ClientPackets;
using UnityEngine;

namespace Client.Controls
{
    public class ResurrectionDialog : DXWindow
    {
        #region Properties
        public override UserModels.WindowType Type => UserModels.WindowType.None;
        
        public override bool CustomSize => false;
        
        public override bool AutomaticVisiblity => false;
        
        public DXButton CityResButton;
        public DXButton SituResButton;
        public DXLabel FrequencyLabel;
        public DXLabel IntroduceLabel;
        #endregion

        /// <summary>
        /// base.Awake runs first so TitleLabel exists before its text is set. The window is then
        /// sized to 400 by 250 and locked in place with Movable false.
        /// </summary>
        protected override void Awake()
        {

            base.Awake();
            TitleLabel.Text = "复活";
            Movable = false;
            Size = new Vector2Int(400, 250);
            gameObject.name = "ResurrectionDialog";

            
            // Both buttons use the same GameInter image index 8125, so they look alike and differ
            // only in label and position.
            CityResButton = DXManager.InitObject<DXButton>(); ;
            CityResButton.Parent = this;
            CityResButton.LibraryFile = Library.LibraryFile.GameInter;
            CityResButton.Index = 8125;
            CityResButton.Label.Text = "回城复活";
            CityResButton.Label.Font = new Font(global::Client.Envir.CEnvir.font, global::Client.Envir.CEnvir.FontSize(10f));
            CityResButton.Visible = true;
            CityResButton.Location = new Vector2Int(56, 186);
            CityResButton.MouseClick += (o, e) => CEnvir.Enqueue(new TownRevive { IsCity = false });


            SituResButton = DXManager.InitObject<DXButton>();
            SituResButton.Parent = this;
            SituResButton.LibraryFile = Library.LibraryFile.GameInter;
            SituResButton.Index = 8125;
            SituResButton.Label.Text = "原地复活";
            SituResButton.Label.Font = new Font(global::Client.Envir.CEnvir.font, global::Client.Envir.CEnvir.FontSize(10f));
            SituResButton.Visible = true;
            // Placed 200 to the right of the first button on the same row: with the first at (56,
            // 186), this one lands at (256, 186).
            SituResButton.Location = new Vector2Int(CityResButton.Location.x + 200, CityResButton.Location.y);
            SituResButton.MouseClick += (o, e) => CEnvir.Enqueue(new TownRevive { IsCity = true });

            IntroduceLabel = DXManager.InitObject<DXLabel>();
            IntroduceLabel.Parent = this;
            // Fixed explanatory text; the embedded \n\n leaves a blank line between the two
            // descriptions.
            IntroduceLabel.Text = "回城复活：在最近的一个城池复活，不需要次数限制；\n\n原地复活：每日有3次原地复活机会，并每次消耗一些金币";
            IntroduceLabel.Font = new Font(global::Client.Envir.CEnvir.font, global::Client.Envir.CEnvir.FontSize(9f));
            IntroduceLabel.Location = new Vector2Int(7, 51);
            IntroduceLabel.ForeColour = Color.white;


            FrequencyLabel = DXManager.InitObject<DXLabel>();
            FrequencyLabel.Parent = this;
            // The count and price are set once here, and nothing in this class changes this text
            // later.
            FrequencyLabel.Text = "当前原地复活次数剩余：3次，价格：50000金币";
            FrequencyLabel.Font = new Font(global::Client.Envir.CEnvir.font, global::Client.Envir.CEnvir.FontSize(12f));
            FrequencyLabel.Location = new Vector2Int(14, 116);
        }


        /// <summary>
        /// After the base dispose, each child is disposed only if it is non-null and not yet
        /// disposed, then its field is set to null. A second call therefore finds nothing to
        /// release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (CityResButton != null)
                {
                    if (!CityResButton.IsDisposed)
                        CityResButton.Dispose();

                    CityResButton = null;
                }

                if (SituResButton != null)
                {
                    if (!SituResButton.IsDisposed)
                        SituResButton.Dispose();

                    SituResButton = null;
                }

                if (FrequencyLabel != null)
                {
                    if (!FrequencyLabel.IsDisposed)
                        FrequencyLabel.Dispose();

                    FrequencyLabel = null;
                }
                if (IntroduceLabel != null)
                {
                    if (!IntroduceLabel.IsDisposed)
                        IntroduceLabel.Dispose();

                    IntroduceLabel = null;
                }
            }
        }
    }
}
