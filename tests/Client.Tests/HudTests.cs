/*
 * Runs the in-game HUD through the harness: attack and pet modes, fights, death and revive,
 * auto-attack, the marquee, the top bar, the monster window, automatic potions, gold, fly shoes,
 * the joystick, the skill ring and the menu bar. Shared helpers press the joystick through
 * EventSystem handlers, try a logout during combat, and set the map control's quest path fields
 * directly. Expected numbers come from the gate's constants (MaxHealth, AttackDamage, MagicDamage,
 * MonsterDamage, MagicCooldown), so health checks are exact differences. Where a check waits on
 * the gate, the client's view and the gate's record are both compared.
 */
using System.Linq;
using System.Reflection;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Client.Tests
{
    public class HudTests
    {

        [Fact]
        public void ChoosingAnAttackOrPetModeChangesItAtTheServer()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("模式");
                ModeDIalog modes = GameScene.Game.ModeBox;
                // The mode strip is shown only after entering the game, so it is awaited before
                // the first tap.
                client.Until(() => modes.Visible, "the mode strip");
                ClientHarness.Tap(modes.AttackModeBtn);
                // The mode button opens its list, and picking an entry closes it again, as the
                // later assert checks.
                Assert.True(modes.attackMode.Visible);
                ClientHarness.Tap(modes.GuildLabel);
                // The label is awaited first and the gate's AttackMode checked after, so the
                // change has made the trip to the gate.
                client.Until(() => modes.AttackModeBtn.Label.Text == "行会", "the guild attack mode");
                Assert.Equal(AttackMode.Guild, gate.AttackMode);
                Assert.False(modes.attackMode.Visible);

                ClientHarness.Tap(modes.CompanionModeBtn);
                ClientHarness.Tap(modes.PvPLabel);
                client.Until(() => modes.CompanionModeBtn.Label.Text == "PvP", "the PvP pet mode");
                Assert.Equal(PetMode.PvP, gate.PetMode);
            }
        }

        // The player's thumb walks the character two steps down-right, next to the first monster (the gate's spawn puts it 3 right, 2 down).
        private static void WalkNextToTheFirstMonster(ClientHarness client)
        {
            // The start tile is read before the press, so the target tile is relative to it.
            Vector2Int start = GameScene.Game.User.CurrentLocation;
            ControlKey key = GameScene.Game.ControlKeyBox.controlKey;
            // A frame runs before the press, as in the joystick test.
            Host.Frame();
            // A drag of (100, -100) points right and down on screen. Because map y grows downward,
            // two steps take the character to start + (2, 2).
            PointerEventData thumb = Press(key, new Vector2(100, -100));
            client.Until(() => GameScene.Game.User.CurrentLocation == start + new Vector2Int(2, 2), "two steps down-right");
            // The same pointer data is released, so the character stops after the two steps.
            ExecuteEvents.Execute(key.gameObject, thumb, ExecuteEvents.pointerUpHandler);
        }

        // The settings' logout (1.45界面 on the 图像 tab, 应用) within 10 s of a fight is refused.
        private static void LogoutIsRefusedInCombat(ClientHarness client)
        {
            client.Click("MenuBar/SettingsButton");
            // With the settings window open, SwitchInterface tries to log out through it.
            client.SwitchInterface();
            client.UntilShown("战斗中无法切换.");
            // The refusal leaves InterfaceVersionSelection false.
            Assert.False(Config.InterfaceVersionSelection);
            // A second tap on the settings button closes the window, as the menu test shows.
            client.Click("MenuBar/SettingsButton");
        }

        [Fact]
        public void ASkillCastAtAMonsterFromAfarKeepsTheSettingsFromLoggingOut()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("术士");
                client.UntilShown("骷髅");
                // The first monster's name label is tapped to make it the target before the skill
                // is cast from where the character stands.
                client.Click("MonsterName#1");
                client.Click("OneSkill/myBtn");
                // The first monster's health below MaxHealth at the gate shows the cast reached
                // it.
                client.Until(() => gate.Monsters[0].Health < Server.GameGate.MaxHealth, "the skill's wound");
                LogoutIsRefusedInCombat(client);
            }
        }

        [Fact]
        public void AMonsterNextToTheCharacterStrikesItToDeathAndTheChatsDeathLineRevivesInTown()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("亡者");
                client.UntilShown("骷髅");
                // Full health at the start means any later drop comes from the monster's blow.
                Assert.Equal(Server.GameGate.MaxHealth, GameScene.Game.User.CurrentHP);
                WalkNextToTheFirstMonster(client);
                // Tapping the adjacent monster starts the fight in which it strikes back.
                client.Click("MonsterName#1");
                client.Until(() => GameScene.Game.User.CurrentHP < Server.GameGate.MaxHealth, "the monster's blow");
                LogoutIsRefusedInCombat(client);
                // The monster keeps striking until the character dies, which shows as the
                // revive-in-town text.
                client.UntilShown("回城复活");
                Assert.True(GameScene.Game.User.Dead);
                // The death drops the chosen monster, so the revived character does not go back to it.
                Assert.Null(Client.Models.MapObject.MouseObject);
                Assert.Null(Client.Models.MapObject.TargetObject);
                client.UntilShown("你已经死了，点击这里在镇上复活.");
                // The resurrection box is reached through CConnection, so the connection is cast
                // to it.
                ResurrectionDialog box = ((CConnection)CEnvir.Connection).ResurrectionBox;

                ClientHarness.Tap(box.SituResButton);
                // Reviving on the spot is refused for lack of gold.
                client.UntilShown("金币不足，无法原地复活.");
                // The refusal is dismissed, and the gate still has the character dead.
                client.CloseMessage();
                Assert.True(gate.Dead);

                // The chat line carrying the death text is a label. Tapping it asks for the town
                // revive, and First finds it by exact text.
                ClientHarness.Tap(GameScene.Game.ChatContentBox.GetComponentsInChildren<DXLabel>().First(l => l.Text == "你已经死了，点击这里在镇上复活."));
                client.Until(() => !GameScene.Game.User.Dead, "the revive");
                Assert.False(box.Visible);
                // The revive puts the character at the gate's StartLocation, converted from X and
                // Y, with full health.
                Assert.Equal(new Vector2Int(Server.GameGate.StartLocation.X, Server.GameGate.StartLocation.Y), GameScene.Game.User.CurrentLocation);
                Assert.Equal(Server.GameGate.MaxHealth, GameScene.Game.User.CurrentHP);
            }
        }

        [Fact]
        public void AutoAttackTakesTheNearestMonsterAndCastsTheAutoCombatTabsSkills()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("挂机");
                client.UntilShown("骷髅");
                AutoAttack button = GameScene.Game.TopButtonArrayBox.m_AutoAttack;
                client.Until(() => button.gameObject.activeInHierarchy, "the auto-attack button");

                // The warrior's second slot is the gate's magic 26; the choice is saved and holds after logging out and in again.
                DXConfigWindow config = GameScene.Game.ConfigBox;
                client.Click("MenuBar/SettingsButton");
                ClientHarness.Tap(config.AutomaticCastingTab.TabButton);
                ClientHarness.Tap(config.Spell2CheckBox);
                // The apply button is found by its label text among the window's buttons.
                ClientHarness.Tap(config.GetComponentsInChildren<DXButton>().First(b => b.Label.Text == "应用"));
                // Out of combat the interface switch logs out, which brings back the login scene.
                client.SwitchInterface();
                client.Until(() => DXControl.ActiveScene is LoginScene, "the login scene");
                client.SignInToSelect();
                // The new login gives a new gate connection, so the variable is replaced.
                gate = client.StartGame("挂机");
                client.UntilShown("骷髅");
                // GameScene.Game belongs to the new login, so the button is looked up again.
                button = GameScene.Game.TopButtonArrayBox.m_AutoAttack;
                client.Until(() => button.gameObject.activeInHierarchy, "the auto-attack button");

                client.Click("AutoAttack/myButton");
                Assert.True(GameScene.Game.User.AutoAttack);
                Assert.True(button.effect.activeSelf);
                // Both monsters are found by ObjectID, in the order of the gate's monster list.
                Client.Models.MapObject chicken = GameScene.Game.MapControl.Objects.Find(x => x.ObjectID == gate.Monsters[0].ObjectID);
                Client.Models.MapObject deer = GameScene.Game.MapControl.Objects.Find(x => x.ObjectID == gate.Monsters[1].ObjectID);
                // The first monster on the gate's list is the one taken as nearest.
                client.Until(() => Client.Models.MapObject.TargetObject == chicken, "the nearest monster as target");
                // A NextCast later than now for the second magic shows it was cast. The
                // second-slot choice therefore held across the relogin.
                client.Until(() => gate.Magics[1].NextCast > System.DateTime.UtcNow, "the tab's skill cast");
                client.Until(() => chicken.Dead, "the monster's death");
                // Once the first monster dies, the target moves on to the second.
                client.Until(() => Client.Models.MapObject.TargetObject == deer, "the next monster as target");
            }
        }

        [Fact]
        public void AnAnnouncementRunsAcrossTheMarquee()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("看客");
                ViewPaomaDialog box = GameScene.Game.ViewPaomaBox;
                // The marquee stays hidden until the gate announces something.
                Assert.False(box.Visible);
                client.Server.Gate.Announce("今晚八点攻城");
                client.UntilShown("今晚八点攻城");
                Assert.True(box.Visible);
                float start = box.ViewPaoma.PaomaText.rectTransform.localPosition.x;
                // The text's local x dropping below its first value shows the line running
                // leftward.
                client.Until(() => box.ViewPaoma.PaomaText.rectTransform.localPosition.x < start, "the text to move");
            }
        }

        [Fact]
        public void TheTopBarShowsTheOpenActivitiesAndEachOpensItsWindow()
        {
            using (ClientHarness client = new ClientHarness())
            {
                // The activity is removed before EnterGame, so it is missing from what the gate
                // sends at login.
                client.Server.Gate.OpenActivities.Remove("DayQuotaImage");
                client.EnterGame("活跃");
                TopButtonArrayDialog top = GameScene.Game.TopButtonArrayBox;
                // One activity that stays open is awaited as a sign that the icons have arrived.
                client.Until(() => top.FlowerListImage.gameObject.activeInHierarchy, "the open activities' icons");
                Assert.False(top.DayQuotaImage.gameObject.activeInHierarchy);
                // The top bar keeps the daily-ranking key the gate sent.
                Assert.Equal(Server.GameGate.DailyRankingKey, top.DailyRankingkey);

                client.Click("RechargeImage");
                Assert.True(GameScene.Game.UiRechargeBox.Visible);
                client.Click("ActicityImage");
                Assert.True(top.ActivityView.Visible);
                client.Click("SendCityImage");
                Assert.True(GameScene.Game.SandCityWarBox.Visible);

                // The hide button toggles the whole grid: one tap hides it and the next shows it.
                ClientHarness.Tap(top.HideImage);
                Assert.False(top.TopGrid.activeSelf);
                ClientHarness.Tap(top.HideImage);
                Assert.True(top.TopGrid.activeSelf);
            }
        }

        [Fact]
        public void AMonsterTappedShowsInTheMonsterWindowAndItsCorpseCanBeCollected()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("猎人");
                client.UntilShown("骷髅");
                // The client has one monster object per monster at the gate.
                Assert.Equal(gate.Monsters.Count, GameScene.Game.MapControl.Objects.OfType<Client.Models.MonsterObject>().Count());
                Client.Models.MonsterObject first = GameScene.Game.MapControl.Objects.OfType<Client.Models.MonsterObject>().First();
                Assert.Equal("鸡", first.Name);
                // The gate's point is converted to a Vector2Int, so both positions compare as the
                // same tile.
                Assert.Equal(new Vector2Int(gate.Monsters[0].Location.X, gate.Monsters[0].Location.Y), first.CurrentLocation);
                Assert.NotNull(first.HealthRawImage2);

                Client.Scenes.Views.MonsterDialog window = GameScene.Game.MonsterBox;
                client.Click("MonsterName#1");
                Assert.Same(first, Client.Models.MapObject.MouseObject);
                Assert.True(window.Visible);
                Assert.Equal("鸡", window.TitleLabel.Text);
                // The collect button stays hidden while the monster lives.
                Assert.False(window.CollectionButton.Visible);

                // The attack button goes for the tapped monster; its corpse, tapped, offers the collect button.
                client.Click("NormalAttackButton/normalBtn");
                client.Until(() => first.Dead, "the monster's death");
                client.Click("MonsterName#1");
                Assert.True(window.CollectionButton.Visible);
                ClientHarness.Tap(window.CollectionButton);
                // A collected corpse leaves the map objects, the monster window closes, and the
                // item turns up in the bag.
                client.Until(() => !GameScene.Game.MapControl.Objects.Contains(first), "the corpse collected");
                Assert.False(window.Visible);
                client.Click("MenuBar/BagButton");
                // Empty cells have no Item, so the lookup reads Item and Info null-safely.
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid.Any(c => c.Item?.Info?.ItemName == "肉"), "the meat in the bag");
            }
        }

        [Fact]
        public void TheAttackButtonTakesTheCharacterToTheNearestMonsterUntilItDiesAndTheCorpseGoes()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("刀客");
                client.UntilShown("骷髅");
                Library.Network.ServerPackets.ObjectMonster target = gate.Monsters[0];
                Client.Models.MapObject monster = GameScene.Game.MapControl.Objects.Find(x => x.ObjectID == target.ObjectID);

                // The monster button picks a monster, and the normal button attacks it.
                client.Click("NormalAttackButton/monsterBtn");
                client.Click("NormalAttackButton/normalBtn");
                // The gate's first monster is the one taken as target.
                Assert.Same(monster, Client.Models.MapObject.TargetObject);
                client.Until(() => monster.CurrentHP < Server.GameGate.MaxHealth, "the monster's wound");
                // After the first blow the client shows MaxHealth minus AttackDamage.
                Assert.Equal(Server.GameGate.MaxHealth - Server.GameGate.AttackDamage, monster.CurrentHP);
                client.Until(() => monster.Dead, "the monster's death");
                Assert.Equal(0, target.Health);
                // The gate shows the target at 0 while the second monster is still untouched at
                // MaxHealth.
                Assert.Equal(Server.GameGate.MaxHealth, gate.Monsters[1].Health);

                // The dead monster is no one's target any more; the gate takes the corpse away after a while.
                Assert.Null(Client.Models.MapObject.TargetObject);
                Assert.Null(Client.Models.MapObject.MouseObject);
                Assert.Null(Client.Models.MapObject.MagicObject);
                client.Until(() => !GameScene.Game.MapControl.Objects.Contains(monster), "the corpse's removal");
                // The gate drops the monster from its list as well.
                Assert.False(gate.Monsters.Contains(target));
            }
        }

        [Fact]
        public void TheChosenPotionIsUsedOnlyBelowItsPercentAndWhileTheBagHoldsIt()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("喝药");
                gate.Inventory[0].Count = 1;
                // The gate's first slot is cut to one potion and the bag resent, so a single use
                // empties it.
                gate.SendInventory();
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid[0].Item?.Count == 1, "one potion in the bag");
                DXConfigWindow config = GameScene.Game.ConfigBox;
                client.Click("MenuBar/SettingsButton");
                ClientHarness.Tap(config.TakeMedicineAutomaticallyTab.TabButton);
                ClientHarness.Tap(config.take.BloodDrugBtn);
                // The first cell of the drug picker becomes the health potion.
                ClientHarness.Tap(GameScene.Game.SelectDrugBox.Cells[0]);
                Host.Drag(config.take.BloodDrugSlider.gameObject, new Vector2(40, 0));
                // A 40-unit drag right sets the threshold to 90 percent.
                Assert.Equal(90, Config.BloodDrugSlider);

                // At full health nothing is used.
                System.DateTime later = System.DateTime.UtcNow.AddMilliseconds(500);
                // Half a second at full health gives the automatic use a chance to fire, so an
                // unchanged count shows that it did not.
                client.Until(() => System.DateTime.UtcNow > later, "a while");
                Assert.Equal(1, gate.Inventory[0].Count);

                // Struck below 90%: the potion heals; struck again with none left, nothing more is used.
                WalkNextToTheFirstMonster(client);
                // The slot becomes null once its only potion is used.
                client.Until(() => gate.Inventory[0] == null, "the potion used");
                // Expected health is MaxHealth minus 2 × MonsterDamage, counted from the health
                // after the potion, so two further blows land with no potion left to use.
                client.Until(() => GameScene.Game.User.CurrentHP == Server.GameGate.MaxHealth - 2 * Server.GameGate.MonsterDamage, "two blows after the potion");
                // The run also leaves no errors in the host's log.
                Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
            }
        }

        [Fact]
        public void TheHudShowsTheGoldTheCharacterHas()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("金主");
                Client.UserModels.BullionDialog hud = GameScene.Game.BullionBox;
                // The label shows the gate's gold as its plain ToString.
                Assert.Equal(gate.Gold.ToString(), hud.GoldLabel.Text);
                Assert.True(hud.GoldLabel.Visible);
            }
        }

        // What the quest tracker does when the player taps a go-to quest: a path on this map towards the quest's last place.
        private static void FollowQuestRoute(params Library.SystemModels.MapRoute[] route)
        {
            Client.Scenes.Views.MapControl map = GameScene.Game.MapControl;
            // A Type 2 quest holds the route. The path is found only to the route's first point,
            // while the fly shoe's jump goes to the route's last point.
            map.quest = new QuestData(new Library.SystemModels.MainQuest { Type = 2, MapRouteList = route.ToList() });
            map.PathFinder = new Client.Models.PathFinder(map);
            map.CurrentPath = map.PathFinder.FindPath(GameScene.Game.User.CurrentLocation, new Vector2Int(route[0].X, route[0].Y));
            map.AutoPath = true;
            // Task mode ties the fly-shoe button to this quest path.
            GameScene.Game.BullionBox.XFShoesType = XFShoesType.Task;
        }

        [Fact]
        public void AFlyShoeTakesTheCharacterToTheQuestsPlaceAndNoneLeftOffersTheShop()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("飞人");
                gate.Inventory[1] = new ClientUserItem { Index = 7, InfoIndex = 40, Count = 1 };
                // The fly shoe is placed in the second slot and the bag resent. The button stays
                // hidden until a path is followed.
                gate.SendInventory();
                client.Until(() => GameScene.Game.InventoryBox.Grid.Grid[1].Item != null, "the fly shoes in the bag");
                Client.UserModels.BullionDialog hud = GameScene.Game.BullionBox;
                Assert.False(hud.XFShoesButton.Visible);

                Vector2Int start = GameScene.Game.User.CurrentLocation;
                FollowQuestRoute(new Library.SystemModels.MapRoute { X = 330, Y = 250, Mapid = "0" }, new Library.SystemModels.MapRoute { X = 50, Y = 60, Mapid = "1" });
                client.UntilShown("自动寻路中...");
                // "x1" is the fly-shoe count shown beside the button, one shoe here.
                client.UntilShown("x1");
                // The first step on the path is up and right, start + (1, -1).
                client.Until(() => GameScene.Game.User.CurrentLocation == start + new Vector2Int(1, -1), "the first step on the path");
                ClientHarness.Tap(hud.XFShoesButton);
                // The jump lands at the route's last point (50, 60).
                client.Until(() => GameScene.Game.User.CurrentLocation == new Vector2Int(50, 60), "the teleport");
                Assert.Equal("1", GameScene.Game.MapControl.MapInfo.FileName);
                Assert.Equal(2, gate.MapIndex);
                // The jump switches to map "1", which the gate has as index 2, and the used shoe
                // leaves the gate's slot.
                Assert.Null(gate.Inventory[1]);
                // Reaching the route's end hides both the button and the auto-path label.
                client.Until(() => !hud.XFShoesButton.Visible && !hud.AutoPathLabel.Visible, "the path's end");

                // A short path is walked to its end at the gate.
                FollowQuestRoute(new Library.SystemModels.MapRoute { X = 52, Y = 61, Mapid = "1" });
                client.Until(() => !GameScene.Game.MapControl.AutoPath && !hud.AutoPathLabel.Visible, "the walk to the path's end");
                Assert.Equal(new Vector2Int(52, 61), GameScene.Game.User.CurrentLocation);
                // The walked path ends on the same tile in the client and at the gate.
                Assert.Equal(new Library.MyDrawing.Point(52, 61), gate.Location);

                FollowQuestRoute(new Library.SystemModels.MapRoute { X = 10, Y = 10, Mapid = "1" });
                // With no shoe left the count reads "x0". The tap then offers the shop, and the
                // gate stays on map index 2.
                client.UntilShown("x0");
                ClientHarness.Tap(hud.XFShoesButton);
                client.UntilShown("小飞鞋不足是否前往购买");
                Assert.Equal(2, gate.MapIndex);
            }
        }

        // The player's thumb on the joystick: down, a drag by the given amount, and (later) up.
        private static PointerEventData Press(ControlKey key, Vector2 delta)
        {
            // The pointer starts at the key's position and carries the whole drag as its delta.
            PointerEventData data = new PointerEventData(EventSystem.current) { position = key.transform.position, delta = delta };
            ExecuteEvents.Execute(key.gameObject, data, ExecuteEvents.pointerDownHandler);
            // Down must come before the drag so the key handles the drag as part of a press.
            ExecuteEvents.Execute(key.gameObject, data, ExecuteEvents.dragHandler);
            // The pointer data is returned so the caller can release the same pointer.
            return data;
        }

        [Fact]
        public void DraggingTheJoystickWalksTheCharacterThatWayAtTheGate()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("行者");
                ControlKey key = GameScene.Game.ControlKeyBox.controlKey;
                Vector2Int start = GameScene.Game.User.CurrentLocation;
                Host.Frame();

                // Dragged far past the ring: the knob stops at its edge and the character walks right.
                PointerEventData thumb = Press(key, new Vector2(500, 0));
                // A drag of 500 goes far past the ring, and the knob stops exactly maxRadius from
                // the centre.
                Assert.Equal(key.maxRadius, key.buttonImage.rectTransform.anchoredPosition.magnitude, 3);
                client.Until(() => GameScene.Game.User.CurrentLocation.x >= start.x + 2, "two steps right");
                // A purely horizontal drag leaves the row unchanged.
                Assert.Equal(start.y, GameScene.Game.User.CurrentLocation.y);

                // Let go: the knob goes back and the character stops where the gate has it.
                ExecuteEvents.Execute(key.gameObject, thumb, ExecuteEvents.pointerUpHandler);
                Assert.Equal(Vector2.zero, key.buttonImage.rectTransform.anchoredPosition);
                // After release the client's position is awaited until it matches the gate's last
                // step.
                client.Until(() => GameScene.Game.User.CurrentLocation == new Vector2Int(gate.Location.X, gate.Location.Y), "the gate's last step");
                Vector2Int stopped = GameScene.Game.User.CurrentLocation;
                // Waiting two move delays would show any step still under way. An unchanged tile
                // at both ends means the character has stopped.
                System.DateTime later = System.DateTime.UtcNow.AddMilliseconds(2 * Client.Scenes.Views.MapControl.MoveDelay);
                client.Until(() => System.DateTime.UtcNow > later, "a while");
                Assert.Equal(stopped, GameScene.Game.User.CurrentLocation);
                Assert.Equal(new Library.MyDrawing.Point(stopped.x, stopped.y), gate.Location);
            }
        }

        [Fact]
        public void TheSkillBarCastsTheCharactersMagicsAtTheTargetWithACooldown()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("法师");
                SkillButton one = client.Find("OneSkill").GetComponent<SkillButton>();
                client.Until(() => one.iconImage.gameObject.activeSelf, "the first skill's icon");
                // The first key's Tag is the global MagicInfo whose Index matches the gate's first
                // magic.
                Assert.Same(Globals.MagicInfoList.Find(x => x.Index == gate.Magics[0].Info.Index), one.Tag);
                Assert.True(client.Find("TwoSkill").GetComponent<SkillButton>().iconImage.gameObject.activeSelf);
                client.UntilShown("骷髅");

                // No target yet: the gate casts nothing.
                client.Click("OneSkill/myBtn");
                client.UntilShown("没有目标.");
                // Without a target, every monster at the gate still has MaxHealth.
                Assert.All(gate.Monsters, m => Assert.Equal(Server.GameGate.MaxHealth, m.Health));
                Assert.False(one.CooldownText.gameObject.activeSelf);

                // The tapped monster as target: the magic hurts it and its cooldown runs.
                client.Click("MonsterName#1");
                Client.Models.MapObject target = Client.Models.MapObject.MouseObject;
                Assert.Equal(gate.Monsters[0].ObjectID, target.ObjectID);
                client.Click("OneSkill/myBtn");
                // The magic takes MagicDamage off the target.
                client.Until(() => target.CurrentHP == Server.GameGate.MaxHealth - Server.GameGate.MagicDamage, "the magic's wound");
                client.Until(() => one.CooldownText.gameObject.activeSelf, "the cooldown");
                // The cooldown shows whole seconds: MagicCooldown divided by 1000 with integer
                // division.
                Assert.Equal((Server.GameGate.MagicCooldown / 1000).ToString(), one.CooldownText.text);
                // A tap during the cooldown casts nothing, so the gate still shows a single wound
                // after the cooldown ends.
                client.Click("OneSkill/myBtn");
                client.Until(() => !one.CooldownText.gameObject.activeSelf, "the cooldown's end");
                Assert.Equal(Server.GameGate.MaxHealth - Server.GameGate.MagicDamage, gate.Monsters[0].Health);

                // Dragging a key turns the ring; the keys stay upright.
                ExecuteEvents.Execute(one.gameObject, new PointerEventData(EventSystem.current) { delta = new Vector2(100, 0) }, ExecuteEvents.dragHandler);
                // A drag of 100 turns the ring's parent to 350 degrees. The key itself is turned
                // to 10, and 350 + 10 = 360 keeps it upright.
                Assert.Equal(350f, one.transform.parent.localRotation.eulerAngles.z, 3);
                Assert.Equal(10f, one.transform.localRotation.eulerAngles.z, 3);

                // A long press opens the skills window.
                ExecuteEvents.Execute(one.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
                // The press is never released, and holding it long enough opens the skills window.
                client.Until(() => GameScene.Game.MagicBox.Visible, "the skills window");
            }
        }

        [Fact]
        public void TheMenuBesideTheTopBarOpensAndClosesItsWindows()
        {
            using (ClientHarness client = new ClientHarness())
            {
                client.EnterGame("菜单");
                GameScene game = GameScene.Game;
                // Each menu button is paired with the window it toggles.
                foreach ((string button, DXWindow window) in new (string, DXWindow)[] { ("SettingsButton", game.ConfigBox), ("CharacterButton", game.CharacterBox), ("BagButton", game.InventoryBox), ("GuildButton", game.GuildMemberBox) })
                {
                    client.Click("MenuBar/" + button);
                    Assert.True(window.Visible, button);
                    // The guild window's list is awaited before the closing tap.
                    if (window == game.GuildMemberBox) client.UntilShown("天下会");
                    client.Click("MenuBar/" + button);
                    Assert.False(window.Visible, button);
                }
            }
        }

        [Fact]
        public void DraggingTheJoystickStraightDownWalksDown()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("南行");
                Vector2Int start = GameScene.Game.User.CurrentLocation;
                // A drag straight down moves the character down, to a larger Y at the gate.
                Host.Drag(GameScene.Game.ControlKeyBox.controlKey.gameObject, new Vector2(0, -300));
                client.Until(() => gate.Location.Y > start.y, "a step down at the gate");
                // A purely vertical drag leaves the gate's X where it started.
                Assert.Equal(start.x, gate.Location.X);
            }
        }

        [Fact]
        public void ALongPressOnASkillKeyOpensTheSkillsWindowWithACellAndKeyPerSkill()
        {
            using (ClientHarness client = new ClientHarness())
            {
                Server.GateConnection gate = client.EnterGame("长按");
                // The skills window gets one cell per gate magic before the key is held.
                client.Until(() => GameScene.Game.MagicBox.Magics.Count == gate.Magics.Count, "the skills window's cells");
                Host.Hold(client.Find("OneSkill"), 30);
                Assert.False(GameScene.Game.MagicBox.Visible);
                // A hold of 30 does not open the window while 70 does, so the long-press threshold
                // lies between them.
                Host.Hold(client.Find("OneSkill"), 70);
                Assert.True(GameScene.Game.MagicBox.Visible);
                // The cells' key labels read F1 and F2, in the order of the window's Magics
                // values.
                Assert.Equal(new[] { "F1", "F2" }, GameScene.Game.MagicBox.Magics.Values.Select(c => c.KeyLabel.Text));
            }
        }
    }
}
