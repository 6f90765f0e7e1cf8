using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class HudTests
    {

        private static void Tap(ClientHarness client, DXControl control)
        {
            Host.Click(control.gameObject);
            Host.Frame();
        }

        [Fact]
        public void ChoosingAnAttackOrPetModeChangesItAtTheServer()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("模式");
                ModeDIalog modes = GameScene.Game.ModeBox;
                client.Until(() => modes.Visible, "the mode strip");
                Tap(client, modes.AttackModeBtn);
                Assert.True(modes.attackMode.Visible);
                Tap(client, modes.GuildLabel);
                client.Until(() => modes.AttackModeBtn.Label.Text == "行会", "the guild attack mode");
                Assert.Equal(AttackMode.Guild, gate.AttackMode);
                Assert.False(modes.attackMode.Visible);

                Tap(client, modes.CompanionModeBtn);
                Tap(client, modes.PvPLabel);
                client.Until(() => modes.CompanionModeBtn.Label.Text == "PvP", "the PvP pet mode");
                Assert.Equal(PetMode.PvP, gate.PetMode);
            }
        }

        [Fact]
        public void DyingShowsTheReviveDialogAndOnTheSpotNeedsGold()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("亡者");
                gate.Location = new Library.MyDrawing.Point(120, 130);
                gate.Struck(60);
                gate.Struck(60);
                client.UntilShown("回城复活");
                Assert.True(GameScene.Game.User.Dead);
                ResurrectionDialog box = ((CConnection)CEnvir.Connection).ResurrectionBox;

                Tap(client, box.SituResButton);
                client.UntilShown("金币不足，无法原地复活.");
                client.CloseMessage();
                Assert.True(gate.Dead);

                Tap(client, box.CityResButton);
                client.Until(() => !GameScene.Game.User.Dead, "the revive");
                Assert.False(box.Visible);
                Assert.Equal(new Vector2Int(Server.GameGate.StartLocation.X, Server.GameGate.StartLocation.Y), GameScene.Game.User.CurrentLocation);
                Assert.Equal(Server.GameGate.MaxHealth, GameScene.Game.User.CurrentHP);
            }
        }

        [Fact]
        public void TheAutoAttackButtonTogglesAutoAttack()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("挂机");
                AutoAttack button = GameScene.Game.TopButtonArrayBox.m_AutoAttack;
                client.Click("AutoAttack/myButton");
                Assert.True(GameScene.Game.User.AutoAttack);
                Assert.True(button.effect.activeSelf);
                client.Click("AutoAttack/myButton");
                Assert.False(GameScene.Game.User.AutoAttack);
                Assert.False(button.effect.activeSelf);
            }
        }

        [Fact]
        public void AnAnnouncementRunsAcrossTheMarquee()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("看客");
                ViewPaomaDialog box = GameScene.Game.ViewPaomaBox;
                Assert.False(box.Visible);
                client.Server.Gate.Announce("今晚八点攻城");
                client.UntilShown("今晚八点攻城");
                Assert.True(box.Visible);
                float start = box.ViewPaoma.PaomaText.rectTransform.localPosition.x;
                client.Until(() => box.ViewPaoma.PaomaText.rectTransform.localPosition.x < start, "the text to move");
            }
        }

        [Fact]
        public void TheTopBarShowsTheOpenActivitiesAndEachOpensItsWindow()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.Server.Gate.OpenActivities.Remove("DayQuotaImage");
                client.EnterGame("活跃");
                TopButtonArrayDialog top = GameScene.Game.TopButtonArrayBox;
                client.Until(() => top.FlowerListImage.gameObject.activeInHierarchy, "the open activities' icons");
                Assert.False(top.DayQuotaImage.gameObject.activeInHierarchy);
                Assert.Equal(Server.GameGate.DailyRankingKey, top.DailyRankingkey);

                client.Click("RechargeImage");
                Assert.True(GameScene.Game.UiRechargeBox.Visible);
                client.Click("ActicityImage");
                Assert.True(top.ActivityView.Visible);
                client.Click("SendCityImage");
                Assert.True(GameScene.Game.SandCityWarBox.Visible);

                Tap(client, top.HideImage);
                Assert.False(top.TopGrid.activeSelf);
                Tap(client, top.HideImage);
                Assert.True(top.TopGrid.activeSelf);
            }
        }

        [Fact]
        public void MonstersNearTheCharacterAppearOnTheMap()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("猎人");
                client.UntilShown("骷髅");
                Assert.Equal(gate.Monsters.Count, GameScene.Game.MapControl.Objects.OfType<Client.Models.MonsterObject>().Count());
                Client.Models.MonsterObject first = GameScene.Game.MapControl.Objects.OfType<Client.Models.MonsterObject>().First();
                Assert.Equal("鸡", first.Name);
                Assert.Equal(new Vector2Int(gate.Monsters[0].Location.X, gate.Monsters[0].Location.Y), first.CurrentLocation);
            }
        }

        [Fact]
        public void TheAttackButtonAttacksWhereTheCharacterFaces()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("剑客");
                client.UntilShown("骷髅");
                client.Click("NormalAttackButton/normalBtn");
                Assert.True(GameScene.Game.User.ActionQueue.Any(a => a.Action == MirAction.Attack));
            }
        }

        [Fact]
        public void AttackingTheMonsterInFrontHurtsItUntilItDies()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("刀客");
                client.UntilShown("骷髅");
                Library.Network.ServerPackets.ObjectMonster target = gate.Monsters[0];
                Client.Models.MapObject monster = GameScene.Game.MapControl.Objects.Find(x => x.ObjectID == target.ObjectID);

                gate.Location = new Library.MyDrawing.Point(target.Location.X, target.Location.Y + 1);

                GameScene.Game.MapControl.ControlKeyAngle = 180F;
                client.Click("NormalAttackButton/normalBtn");
                GameScene.Game.MapControl.ControlKeyAngle = 0F;
                client.Click("NormalAttackButton/normalBtn");
                client.Until(() => monster.CurrentHP < Server.GameGate.MaxHealth, "the monster's wound");
                Assert.Equal(Server.GameGate.MaxHealth - Server.GameGate.AttackDamage, monster.CurrentHP);
                client.Click("NormalAttackButton/normalBtn");
                client.Click("NormalAttackButton/normalBtn");
                client.Until(() => monster.Dead, "the monster's death");
                Assert.Equal(0, target.Health);
                Assert.Equal(Server.GameGate.MaxHealth, gate.Monsters[1].Health);
            }
        }

        [Fact]
        public void TheHudShowsTheGoldTheCharacterHas()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("金主");
                Client.UserModels.BullionDialog hud = GameScene.Game.BullionBox;
                Assert.Equal(gate.Gold.ToString(), hud.GoldLabel.Text);
                Assert.True(hud.GoldLabel.Visible);

                gate.Gold = Server.GameGate.ReviveCost + 7;
                gate.Struck(Server.GameGate.MaxHealth);
                client.UntilShown("回城复活");
                Tap(client, ((CConnection)CEnvir.Connection).ResurrectionBox.SituResButton);
                client.Until(() => hud.GoldLabel.Text == "7", "the gold left after the revive");
            }
        }
    }
}
