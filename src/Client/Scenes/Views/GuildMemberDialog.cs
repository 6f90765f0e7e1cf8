// The guild window (WindowType.GuildMemberBox): one GuildLine row per guild and, for a guild's leader, one GuildApply row per applicant.
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.UserModels;
using Library;
using Library.Network.ClientPackets;
using UnityEngine;
using S = Library.Network.ServerPackets;

namespace Client.Scenes.Views
{
    /// <summary>
    /// Two stacked panels: guild rows on top, and applicant rows below them for a guild leader.
    /// </summary>
    public sealed class GuildMemberDialog : DXWindow
    {
        public override WindowType Type => WindowType.GuildMemberBox;
        public override bool CustomSize => false;
        public override bool AutomaticVisiblity => false;

        public DXControl GuildPanel, ApplyPanel;
        public List<GuildLine> GuildLines = new List<GuildLine>();
        public List<GuildApply> ApplyRows = new List<GuildApply>();

        protected override void Awake()
        {
            base.Awake();
            name = "GuildMemberDialog";
            TitleLabel.Text = "行会";
            // The client area is 560 by 440. The guild panel takes the top 240 and the applicant
            // panel the remaining 200.
            SetClientSize(new Vector2Int(560, 440));

            GuildPanel = DXManager.InitObject<DXControl>();
            GuildPanel.Parent = this;
            GuildPanel.Location = new Vector2Int(ClientArea.X, ClientArea.Y);
            GuildPanel.Size = new Vector2Int(ClientArea.Width, 240);

            ApplyPanel = DXManager.InitObject<DXControl>();
            ApplyPanel.Parent = this;
            ApplyPanel.Location = new Vector2Int(ClientArea.X, ClientArea.Y + 240);
            ApplyPanel.Size = new Vector2Int(ClientArea.Width, 200);
        }

        // The gate's guilds: a leader gets "操作" (war) on the other guilds' rows and the applicants to the own guild.
        public void UpdateGuilds(S.GuildList p)
        {
            // Both row lists are disposed and rebuilt on every guild list packet.
            foreach (GuildLine line in GuildLines) line.Dispose();
            GuildLines.Clear();
            foreach (GuildApply row in ApplyRows) row.Dispose();
            ApplyRows.Clear();

            // The header row keeps the default location. Data rows start 40 below it, 40 apart:
            // three guilds sit at 40, 80 and 120.
            GuildLine header = DXManager.InitObject<GuildLine>();
            header.Parent = GuildPanel;
            header.Header = true;
            GuildLines.Add(header);
            int y = 40;
            foreach (ClientGuildInfo guild in p.Guilds)
            {
                GuildLine line = DXManager.InitObject<GuildLine>();
                line.Parent = GuildPanel;
                line.Location = new Vector2Int(0, y);
                line.Rank = guild;
                // For non-leaders the button keeps its default text.
                if (p.Leader) line.OperationBtn.Label.Text = "操作";
                GuildLines.Add(line);
                y += 40;
            }

            // Non-leaders get the panel hidden and return before any applicant rows are built, so
            // ApplyRows stays empty for them.
            ApplyPanel.Visible = p.Leader;
            if (!p.Leader) return;
            GuildApply applyHeader = DXManager.InitObject<GuildApply>();
            applyHeader.Parent = ApplyPanel;
            applyHeader.Header = true;
            ApplyRows.Add(applyHeader);
            // Applicant rows restart at 40 within their own panel.
            y = 40;
            foreach (Inspect applicant in p.Applicants)
            {
                GuildApply row = DXManager.InitObject<GuildApply>();
                row.Parent = ApplyPanel;
                row.Location = new Vector2Int(0, y);
                row.Rank = applicant;
                ApplyRows.Add(row);
                y += 40;
            }
        }
    }
}
