// The character select scene: game data download progress, the select-server connection, the character list.
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.Envir.SelectEnvir;
using Client.Scenes.Views;
using Library;
using UnityEngine;
using C = Library.Network.ClientPackets;

namespace Client.Scenes
{
    public sealed partial class SelectScene : DXScene
    {
        public SelectDialog SelectBox;
        public NewCharacterDialog CharacterBox;
        public DXControl ExperienceBars;
        public DXLabel ExperienceLabel;

        /// <summary>
        /// Creates the four children hidden and parented to the scene. The loading bar and label
        /// appear only once something sets them visible, and the character list and new-character
        /// form likewise stay hidden until then.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            name = "SelectScene";

            ExperienceBars = DXManager.InitObject<DXImageControl>();
            ExperienceBars.name = "ExperienceBars";
            ExperienceBars.Parent = this;
            ExperienceBars.Visible = false;

            ExperienceLabel = DXManager.InitObject<DXLabel>();
            ExperienceLabel.name = "ExperienceLabel";
            ExperienceLabel.Parent = this;
            // Places the label 40 left of the horizontal centre and 100 up from the bottom, using
            // Size as it is when Awake runs.
            ExperienceLabel.Location = new Vector2Int(Size.x / 2 - 40, Size.y - 100);
            ExperienceLabel.Visible = false;

            SelectBox = DXManager.InitObject<SelectDialog>();
            SelectBox.Parent = this;
            SelectBox.Visible = false;

            CharacterBox = DXManager.InitObject<NewCharacterDialog>();
            CharacterBox.Parent = this;
            CharacterBox.Visible = false;
        }

        public override void Process()
        {
            base.Process();

            if (ExperienceLabel.Visible)
            {
                // Shows Config.ProgressBarNumber as a whole percentage, truncated: 0.456 gives
                // (int)45.6, shown as 45%.
                ExperienceLabel.Text = $"加载中:{(int)(Config.ProgressBarNumber * 100)}%";
                // Once the character list is showing, the bar and label are hidden together, so
                // the loading text stops updating for good.
                if (SelectBox.Visible) ExperienceBars.Visible = ExperienceLabel.Visible = false;
            }

            // After the zone is chosen (SelectZoneok) the select server is reached, one attempt every 5 seconds.
            ServerData server = ServerDataManager.instance.choiseServer;
            // Connects only in the Select stage, only with a chosen server, and only when there is
            // no connection and the version was not rejected. Once the callback stores a
            // connection, later frames return here.
            if (CEnvir.Stage != GameStage.Select || SEEnvir.Connection != null || SEEnvir.WrongVersion || server == null) return;

            // The callback wraps the connected client in a SeleConnection and stores it in
            // SEEnvir.Connection, which the guard above checks.
            Connect(server.IP, server.Port, client => SEEnvir.Connection = new SeleConnection(client));
        }
    }
}
