/*
 * Each fact drives the client as a player would: it builds a fresh ClientHarness, taps or types
 * into controls, then waits with Until for the screen text or the gate's records on the server to
 * show the effect. The facts cover the other-player frame, the tutorial guide, the text view, the
 * follow panel and the companion pick-up filter. A result that arrives over the network is always
 * awaited with Until rather than asserted at once. GameScene.Game and Host are static, so the
 * facts depend on the harness's assembly attribute that turns off parallel runs.
 */
using System.Linq;
using Client.Controls;
using Client.Models;
using Client.Scenes;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class GuideTests
    {
        [Fact]
        public void TappingAnotherPlayerOpensItsFrameToInspectBefriendAndBlockButNotOnesOwnName()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("路人");
                // Tapping a name label needs the other player's map object to exist, so the test
                // waits until the gate's player shows up among the map objects.
                client.Until(() => GameScene.Game.MapControl.Objects.OfType<PlayerObject>().Any(p => p.Name == "剑圣"), "the swordsman nearby");
                PlayerDialog frame = GameScene.Game.PlayerBox;
                // Tapping the user's own label comes before any other tap, so the frame is still
                // hidden and the assert shows that this tap alone did not open it.
                ClientHarness.Tap(MapObject.User.NameLabel);
                Assert.False(frame.Visible);

                // The lookup is by name over all map objects, so it finds the player object waited
                // for above.
                ClientHarness.Tap(GameScene.Game.MapControl.Objects.First(p => p.Name == "剑圣").NameLabel);
                Assert.True(frame.Visible);
                Assert.Equal("50", frame.LevelLabel.Text);
                // The level is checked at once, but the health line is awaited, so it only matches
                // after more frames. The expected text is "MaxHealth / MaxHealth", the gate's
                // full-health value on both sides.
                client.Until(() => frame.HealthLabel.Text == $"{Server.GameGate.MaxHealth} / {Server.GameGate.MaxHealth}", "the health line");
                ClientHarness.Tap(frame.ExpandButton);
                ClientHarness.Tap(frame.SeeButton);
                client.UntilShown("剑圣，等级50");

                ClientHarness.Tap(frame.AddFriendsButton);
                // GameGate.Set reads the set kept under "剑圣" in the gate's applicant table. The
                // request counts as sent once that set holds the requester's name.
                client.Until(() => Server.GameGate.Set(client.Server.Gate.ApplicantsOf, "剑圣").Contains("路人"), "the friend request");
                ClientHarness.Tap(frame.AddBlockButton);
                // Blocking needs a confirmation. The question must be shown before the Yes button
                // in DXMessageBox can be clicked.
                client.UntilShown("确定把剑圣拉入黑名单吗?");
                client.Click("DXMessageBox/YesButton");
                // The block is looked up under the blocker's name "路人", the reverse of the friend
                // table above.
                client.Until(() => Server.GameGate.Set(client.Server.Gate.BlockedBy, "路人").Contains("剑圣"), "the swordsman blocked");
            }
        }

        [Fact]
        public void TheTutorialLeadsFromOneHighlightedKeyToTheNextAndClosingItMidwayPutsTheKeyBack()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The flag is set before EnterGame, so the gate starts the guide for this login.
                client.Server.Gate.Tutorial = true;
                client.EnterGame("新手");
                client.UntilShown("点击第一个技能键，它放出技能1。");
                StartGuide guide = GameScene.Game.GuideBox.StartGuide;
                // The guide's first Button hides the GuideImage before the highlighted OneSkill
                // key inside the guide clone is tapped.
                client.Click("Guide(Clone)/Button");
                Assert.False(guide.GuideImage.gameObject.activeSelf);
                client.Click("Guide(Clone)/OneSkill");
                client.UntilShown("再点击第二个技能键，然后关闭指引。");
                // TryGetValue is used because the gate has no entry for "新手" until the client
                // reports a step. Step 2 is the second highlighted key.
                client.Until(() => client.Server.Gate.GuideSteps.TryGetValue("新手", out int step) && step == 2, "the second step reached at the gate");
                // Once the guide moves on, OneSkill is back under the magic bar while TwoSkill now
                // sits in the guide clone.
                Assert.NotNull(client.Find("MagicBarDialog/phoneControl/OneSkill"));
                Assert.NotNull(client.Find("Guide(Clone)/TwoSkill"));

                client.Click("Guide(Clone)/CloseBtn");
                // GuideEnd is the gate's value for a finished tutorial. It is reached here by
                // closing midway, not by tapping the second key.
                client.Until(() => client.Server.Gate.GuideSteps["新手"] == Server.GameGate.GuideEnd, "the tutorial ended at the gate");
                Assert.False(GameScene.Game.GuideBox.Visible);
                // Closing midway puts the highlighted TwoSkill key back under the magic bar.
                Assert.NotNull(client.Find("MagicBarDialog/phoneControl/TwoSkill"));
            }
        }

        // No window of this part of the client holds the text view, so it is made as a window would make it.
        [Fact]
        public void TheTextViewKeepsItsWordsTogetherAndItsButtonsScrollItWithinItsEnds()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // InitObject is only called after CEnvir.Target, the canvas set up by LoadGame,
                // exists.
                client.Until(() => Client.Envir.CEnvir.Target != null, "the canvas");
                InputFieldViewDialog view = Client.Envir.DXManager.InitObject<InputFieldViewDialog>();
                // One frame runs before the field is written, so the new dialog has been through a
                // frame first.
                Host.Frame();
                view.InputFieldToContent.m_inputField.text = "一 二 三";
                // Each ordinary space becomes U+00A0, so "一 二 三" shows as three words joined by
                // non-breaking spaces.
                Assert.Equal("一\u00A0二\u00A0三", view.InputFieldToContent.m_text.text);
                UnityEngine.UI.Scrollbar bar = view.ScrollbarVertical.Scrollbar;
                ClientHarness.Tap(view.DownButton);
                // From the top (value 1), one Down tap leaves 0.8, a step of 0.2.
                Assert.Equal(0.8f, bar.value, 3);
                ClientHarness.Tap(view.UpButton);
                ClientHarness.Tap(view.UpButton);
                // Two Up taps from 0.8 would reach 1.2, but the value stays at its end of 1.
                Assert.Equal(1f, bar.value, 3);
            }
        }

        [Fact]
        public void TheWeChatIconOpensTheFollowPanelItsCloseButtonOrASecondTapClosesIt()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("关注者");
                // The icon is waited for because it appears only after entering the game.
                client.Until(() => client.Find("WXExchangeImage") != null, "the WeChat icon");
                WeChatAttentionDialog panel = GameScene.Game.WeChatAttentionBox;
                client.Click("WXExchangeImage");
                Assert.True(panel.Visible);
                // The close button lives inside the panel's clone, so its path goes through
                // "WeChatAttention(Clone)".
                client.Click("WeChatAttention(Clone)/CloseButton");
                Assert.False(panel.Visible);

                client.Click("WXExchangeImage");
                Assert.True(panel.Visible);
                // A second tap on the same icon toggles the panel shut.
                client.Click("WXExchangeImage");
                Assert.False(panel.Visible);
            }
        }

        [Fact]
        public void TheGrocersPetLinkLeadsToThePickUpFilterWhoseTicksTheGateKeepsAndUntickingOneClearsSelectAll()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("驯兽师");
                NpcTests.TalkTo(client, 1);
                client.UntilShown("欢迎光临杂货铺。");
                // The shop page's link text opens the companion window, from which the pick-up
                // filter is reached.
                NpcTests.ClickText(client, "宠物");
                Assert.True(GameScene.Game.CompanionBox.Visible);
                client.Click("CompanionDialog/PickUpButton");
                CompanionPickUp filter = GameScene.Game.CompanionPickUpBox;
                Assert.True(filter.Visible);

                // Select-all ticks every box along with itself.
                ClientHarness.Tap(filter.SelAll);
                Assert.True(filter.Poison.Checked && filter.Gold.Checked && filter.Torch.Checked && filter.SelAll.Checked);
                ClientHarness.Tap(filter.Weapon);
                // Unticking any single box clears the select-all tick.
                Assert.False(filter.SelAll.Checked);
                ClientHarness.Tap(filter.Cancel);
                // Cancel clears the ticks, including ones set through select-all.
                Assert.False(filter.Armour.Checked || filter.Torch.Checked);

                ClientHarness.Tap(filter.Weapon);
                ClientHarness.Tap(filter.Gold);
                ClientHarness.Tap(filter.other);
                ClientHarness.Tap(filter.Savebtn);
                // Save hides the filter and sends the ticks.
                Assert.False(filter.Visible);
                // Only the PickUpSet the gate stored under the character's name is checked. The
                // true and false fields expected here are those the three ticks above lead to.
                client.Until(() => client.Server.Gate.PickUpSettings.TryGetValue("驯兽师", out Library.Network.ClientPackets.PickUpSet set)
                    && set.Weapon && set.Nothing && set.Torch && set.Emblem && !set.Armour && !set.Elite, "the ticks kept at the gate");
            }
        }
    }
}
