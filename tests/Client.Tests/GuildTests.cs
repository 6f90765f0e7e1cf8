/*
 * Runs guild facts through the harness: joining from the guild manager's page, and founding a
 * guild that accepts an applicant, takes a guild chat line and declares war. TalkToManager opens
 * the manager's page, OpenGuilds opens the guild window from the menu, and Row waits for a guild's
 * line in that window. Each outcome is checked both on screen and in the gate's GuildState list.
 */
using System.Linq;
using Client.Models;
using Client.Scenes;
using Client.Scenes.Views;
using Library;
using Server;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class GuildTests
    {
        // Taps the guild manager on the map: its page.
        private static void TalkToManager(ClientHarness client)
        {
            // The manager's label can be tapped only after its NPC object has reached the map.
            client.Until(() => GameScene.Game.MapControl.Objects.OfType<NPCObject>().Any(n => n.Name == "行会管理员"), "the guild manager on the map");
            ClientHarness.Tap(GameScene.Game.MapControl.Objects.OfType<NPCObject>().First(n => n.Name == "行会管理员").NameLabel);
            client.UntilShown("行会事务请找我。");
        }

        // The guild window opens from the game's menu.
        private static GuildMemberDialog OpenGuilds(ClientHarness client)
        {
            client.Click("MenuBar/GuildButton");
            return GameScene.Game.GuildMemberBox;
        }

        private static GuildLine Row(ClientHarness client, string guild)
        {
            GuildMemberDialog box = GameScene.Game.GuildMemberBox;
            // Lines that have been disposed are skipped, and Rank is read null-safely, so only a
            // live line that already carries its guild matches.
            client.Until(() => box.GuildLines.Exists(l => !l.IsDisposed && l.Rank?.GuildName == guild), "the row of " + guild);
            // Find uses the same predicate as the wait, so it returns a live row for that guild.
            return box.GuildLines.Find(l => !l.IsDisposed && l.Rank?.GuildName == guild);
        }

        [Fact]
        public void AGuildIsJoinedFromTheManagersPageAndApplyingTwiceIsRefused()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("行会新人");
                TalkToManager(client);
                NpcTests.ClickText(client, "加入行会");
                client.UntilShown("请选择要加入的行会。");
                NpcTests.ClickText(client, "天下会");
                client.UntilShown("已申请加入行会天下会.");
                // The gate records the applicant by the time the confirmation text is shown.
                Assert.True(client.Server.Gate.Guilds.Find(g => g.Name == "天下会").Applicants.Contains("行会新人"));

                OpenGuilds(client);
                GuildLine row = Row(client, "天下会");
                Assert.Equal("霸天", row.PresidentName.Text);
                // The row's operation button applies to the same guild again.
                ClientHarness.Tap(row.OperationBtn);
                client.UntilShown("你已经申请过行会天下会.");
                // The refusal leaves exactly one applicant, so a repeated application adds no
                // duplicate.
                Assert.Equal(1, client.Server.Gate.Guilds.Find(g => g.Name == "天下会").Applicants.Count);
            }
        }

        [Fact]
        public void AFoundedGuildTakesAnApplicantTalksToItsMembersAndDeclaresWarOnlyOnce()
        {
            using (ClientHarness client = new ClientHarness())
            {
                OtherPlayer other = new OtherPlayer(client, "剑客");
                client.EnterGame("会长");
                TalkToManager(client);
                NpcTests.ClickText(client, "创建行会");
                client.UntilShown("你创建了行会会长会.");
                // Going back and choosing to found a guild again is refused, because the leader is
                // already in one.
                NpcTests.ClickText(client, "返回");
                NpcTests.ClickText(client, "创建行会");
                client.UntilShown("你已经加入了行会.");
                // Single also asserts that exactly one guild with that name exists after the two
                // attempts.
                GuildState guild = client.Server.Gate.Guilds.Single(g => g.Name == "会长会");

                // The second player applies by sending the JoinGuild packet itself, not through a
                // window.
                other.Send(new Library.Network.ClientPackets.JoinGuild { GuildName = "会长会" });
                GuildMemberDialog box = OpenGuilds(client);
                // Apply rows are filtered like guild lines: the row must be live and carry the
                // applicant's name.
                client.Until(() => box.ApplyRows.Exists(r => !r.IsDisposed && r.Rank?.Name == "剑客"), "the applicant's row");
                GuildApply applicant = box.ApplyRows.Find(r => !r.IsDisposed && r.Rank?.Name == "剑客");
                Assert.Equal("男", applicant.GenderLabel.Text);
                // Accepting moves the applicant from the guild's Applicants to its Members, which
                // the next assert checks together.
                ClientHarness.Tap(applicant.DetermineBtn);
                client.UntilShown("剑客加入了行会.");
                Assert.True(guild.Members.Exists(m => m.Name == "剑客") && guild.Applicants.Count == 0);

                // A guild line reaches the guild's members.
                Host.Type(GameScene.Game.ChatContentBox.TextBox.gameObject, "!~集合");
                // A frame runs between typing and sending, so the chat box holds the typed text
                // before Send is tapped.
                Host.Frame();
                ClientHarness.Tap(GameScene.Game.ChatContentBox.SendButton);
                // The "!~" prefix is dropped. "!~集合" shows locally as the sender's name, a colon,
                // a non-breaking space and the words.
                client.UntilShown("会长:\u00A0集合");
                // The member receives the same words prefixed with the Guild message type and with
                // an ordinary space.
                client.Until(() => other.Received(MessageType.Guild + " 会长: 集合"), "the line at the member");

                // For a leader, the operation button on another guild's row opens the war dialog
                // instead of applying.
                ClientHarness.Tap(Row(client, "天下会").OperationBtn);
                WarOrAllianceOrHostility war = GameScene.Game.WarOrAllianceOrHostilityBox;
                Assert.True(war.Visible);
                Assert.Equal("天下会", war.GuildName);
                ClientHarness.Tap(war.WarBtn);
                client.UntilShown("行会会长会向行会天下会宣战.");
                // A second declaration against the same guild is refused.
                ClientHarness.Tap(war.WarBtn);
                client.UntilShown("已经在与行会天下会交战.");
                // The gate stores the war on the target guild's Wars list, under the declaring
                // guild's name.
                Assert.True(client.Server.Gate.Guilds.Find(g => g.Name == "天下会").Wars.Contains("会长会"));
            }
        }
    }
}
