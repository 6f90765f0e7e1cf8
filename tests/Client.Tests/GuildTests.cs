using System;
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Client.Scenes.Views;
using Server;
using UnityEngine;
using Library.Network.ClientPackets;
using Xunit;

namespace Client.Tests
{
    public class GuildTests
    {
        // Talks to the guild manager (the map draws no NPCs to click, so this sends what clicking one sends) and follows its link.
        private static GuildMemberDialog OpenGuilds(ClientHarness client)
        {
            CEnvir.Enqueue(new NPCButton { Key = "@MAIN", ObjectID = GameGate.NpcObjectID(3) });
            client.UntilShown("行会事务请找我。");
            DateTime after = DateTime.UtcNow.AddSeconds(1.1);
            client.Until(() => DateTime.UtcNow > after, "the link throttle");
            ClientHarness.Tap(GameScene.Game.NPCBox.GetComponentsInChildren<DXLabel>().First(l => l.Text == "行会" && l.gameObject.activeInHierarchy));
            Assert.True(GameScene.Game.GuildMemberBox.Visible);
            return GameScene.Game.GuildMemberBox;
        }

        private static GuildLine Row(ClientHarness client, string guild)
        {
            GuildMemberDialog box = GameScene.Game.GuildMemberBox;
            client.Until(() => box.GuildLines.Exists(l => !l.IsDisposed && l.Rank?.GuildName == guild), "the row of " + guild);
            return box.GuildLines.Find(l => !l.IsDisposed && l.Rank?.GuildName == guild);
        }

        [Fact]
        public void JoiningAGuildMakesAnApplicationAndApplyingTwiceIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("行会新人");
                OpenGuilds(client);
                GuildLine row = Row(client, "天下会");
                Assert.Equal("霸天", row.PresidentName.Text);
                ClientHarness.Tap(row.OperationBtn);
                client.UntilShown("已申请加入行会天下会.");
                Assert.True(client.Server.Gate.Guilds.Find(g => g.Name == "天下会").Applicants.Contains("行会新人"));

                ClientHarness.Tap(Row(client, "天下会").OperationBtn);
                client.UntilShown("你已经申请过行会天下会.");
                Assert.Equal(1, client.Server.Gate.Guilds.Find(g => g.Name == "天下会").Applicants.Count);
            }
        }

        [Fact]
        public void ALeaderAcceptsAnApplicantAndDeclaresWarOnlyOnce()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("会长");
                GuildState guild = client.Server.Gate.FoundGuild("会长", "风云会");
                Assert.Equal("已申请加入行会风云会.", client.Server.Gate.ApplyGuild("剑圣", "风云会"));
                GuildMemberDialog box = OpenGuilds(client);
                client.Until(() => box.ApplyRows.Exists(r => !r.IsDisposed && r.Rank?.Name == "剑圣"), "the applicant's row");
                GuildApply applicant = box.ApplyRows.Find(r => !r.IsDisposed && r.Rank?.Name == "剑圣");
                Assert.Equal("男", applicant.GenderLabel.Text);
                ClientHarness.Tap(applicant.DetermineBtn);
                client.UntilShown("剑圣加入了行会.");
                Assert.True(guild.Members.Exists(m => m.Name == "剑圣") && guild.Applicants.Count == 0);

                ClientHarness.Tap(Row(client, "天下会").OperationBtn);
                WarOrAllianceOrHostility war = GameScene.Game.WarOrAllianceOrHostilityBox;
                Assert.True(war.Visible);
                Assert.Equal("天下会", war.GuildName);
                ClientHarness.Tap(war.WarBtn);
                client.UntilShown("行会风云会向行会天下会宣战.");
                ClientHarness.Tap(war.WarBtn);
                client.UntilShown("已经在与行会天下会交战.");
                Assert.True(client.Server.Gate.Guilds.Find(g => g.Name == "天下会").Wars.Contains("风云会"));
            }
        }
    }
}
