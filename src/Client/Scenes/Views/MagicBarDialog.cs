/*
 * Runs a circular on-screen skill wheel with a normal-attack button beside it. Awake builds
 * everything: a centred pivot transform holding twelve skill buttons on a ring, drag handlers that
 * spin the ring, hover handlers, and the attack button with its monster and player mode toggles.
 * Changing SpellSet goes through OnSpellSetChanged into UpdateIcons, which finds the magic bound
 * to each key for the active set and stores its MagicInfo in the button's Tag. Hover, cooldown
 * display and UseMagic dispatch all read that Tag or key. Awake must run before UpdateIcons or
 * SkillColdDown, because it creates SkillButtons and imageControl.
 */
using Client.Controls;
using Client.Diagnostics;
using Client.Envir;
using Client.Models;
using Client.UserModels;
using Library.SystemModels;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Library;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Client.Scenes.Views
{
    /// <summary>
    /// The window has no title, footer, border or close button and cannot be moved, so only its
    /// child buttons are visible and interactive.
    /// </summary>
    public sealed class MagicBarDialog : DXWindow
    {
        /// <summary>
        /// The setter returns early when the value is unchanged, so assigning the same set again
        /// raises no event and does no refresh. UpdateIcons understands only values 1 to 4. Any
        /// other value makes its match lambda return false for every magic, so all twelve buttons
        /// show as empty.
        /// </summary>
        public int SpellSet { 
            get
            {
                return _SpellSet;
            } 
            set
            {
                if (_SpellSet == value) return;
                int oldValue = _SpellSet;
                _SpellSet = value;
                OnSpellSetChanged(oldValue, value);
            }
        }
        /// <summary>
        /// Awake writes this field directly with 1 instead of using the property, so no event fires
        /// and no icon refresh runs while the controls are still being built.
        /// </summary>
        private int _SpellSet;
        public event EventHandler<EventArgs> SpellSetChanged;
        /// <summary>
        /// Subscribers are notified before the icons are rebuilt, so a handler that reads button
        /// Tags still sees the old set's bindings. After UpdateIcons, every entry in the magic
        /// window is refreshed so its shortcut text matches the new set.
        /// </summary>
        public void OnSpellSetChanged(int oValue, int nValue)
        {
            SpellSetChanged?.Invoke(this, EventArgs.Empty);
            //当魔法栏发生技能键变化时强制更新魔法栏上的图标
            UpdateIcons();
            //当魔法栏更新是强制更新魔法窗口上的快捷键信息
            foreach (var item in GameScene.Game.MagicBox.Magics)
            {
                item.Value.Refresh();
            }
        }
        /// <summary>
        /// The toggles shown below assign 0 (no mode), 1 (monsters) or 2 (players). Every
        /// assignment, even one that repeats the current value, switches the user's auto attack off
        /// if it is on.
        /// </summary>
        public int AttackMode
        {
            get { return _attackMode; }
            set
            {
                _attackMode = value;
                if (GameScene.Game.User.AutoAttack)
                    GameScene.Game.User.AutoAttack = false;
            }
        }
        /// <summary>
        /// Backing field for AttackMode. It starts at 0, so the attack button performs no target
        /// search until a toggle is pressed.
        /// </summary>
        private int _attackMode;

        /// <summary>
        /// These lists hold the targets already picked by earlier searches in each mode. Each
        /// search skips them, so repeated taps step through different nearby targets. They are
        /// emptied when a search finds one candidate or none, and each list is also emptied when
        /// the other mode searches.
        /// </summary>
        public List<MapObject> NearbyMonsterObject { get; set; }
        public List<MapObject> NearbyPlayerObject { get; set; }

        public override WindowType Type
        {
            get { return WindowType.MagicBarBox; }
        }
        public override bool CustomSize
        {
            get { return false; }
        }
        public override bool AutomaticVisiblity { get { return false; } }

        /// <summary>
        /// Maps each of the twelve SpellKey values to its button. It is filled once in Awake and
        /// read by UpdateIcons, SkillColdDown and Dispose.
        /// </summary>
        Dictionary<SpellKey, SkillButton> SkillButtons = new Dictionary<SpellKey, SkillButton>();

        /// <summary>
        /// A pooled transform that acts as the wheel's pivot. All twelve skill buttons are its
        /// children, so rotating it turns the whole ring around the window centre.
        /// </summary>
        public Transform phoneControl;
        int sx = 36;
        int sy = 36;
        /// <summary>
        /// Child image control set to the CustomUI2 library. UpdateIcons takes each magic's icon
        /// texture from its Library.
        /// </summary>
        DXImageControl imageControl;
        protected override void Awake()
        {
            base.Awake();
            gameObject.name = "MagicBarDialog";
            _SpellSet = 1;

            HasTitle = false;
            HasFooter = false;
            HasTopBorder = false;
            TitleLabel.Visible = false;
            CloseButton.Visible = false;
            // Opacity is set again to 0 a few lines below, and DrawTexture is false, so the window
            // keeps no visible background of its own.
            Opacity = 0.6F;
            IsControl = false;
            Movable = false;
            sx = 64;
            sy = 64;
            DrawTexture = false;
            Opacity = 0F;
            Size = new Vector2Int(396, 396);
            // The pivot is sized to the window and anchored and pivoted at its own centre, so
            // children placed around (0, 0) sit symmetrically on the wheel.
            phoneControl = PoolManager.Instance.Get(PoolManager.Instance.TransformObj).transform;
            phoneControl.gameObject.name = "phoneControl";
            phoneControl.SetParent(transform);
            phoneControl.GetComponent<RectTransform>().sizeDelta = new Vector2(Size.x, Size.y);
            phoneControl.transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            phoneControl.transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            phoneControl.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
            // With the 396 by 396 size this is (198, -198), which puts the pivot at the middle of
            // the window in a layout where y runs downwards from the top-left corner.
            phoneControl.transform.localPosition = new Vector3(Size.x / 2, -Size.y / 2, 0);

            imageControl = DXManager.InitObject<DXImageControl>();
            imageControl.Parent = this;
            imageControl.LibraryFile = Library.LibraryFile.CustomUI2;
            // The lambdas below capture these three collections, so the same instances are reused
            // on every click and cleared at the start of each search. num maps a candidate's
            // position in the candidate list to its distance from the user.
            List<MapObject> monsterObject = new List<MapObject>();
            List<MapObject> playerObject = new List<MapObject>();
            Dictionary<int, int> num = new Dictionary<int, int>();
            NearbyMonsterObject = new List<MapObject>();
            NearbyPlayerObject = new List<MapObject>();

            #region NormalAttackBtn
            // The prefab is loaded from a Resources folder by path. A missing prefab makes the
            // cast yield null and the following Instantiate call fail.
            GameObject normalAttackPrefab = Resources.Load("Prefabs/NormalAttackButton") as GameObject;
            NormalAttackButton NormalAttackBtn = Instantiate(normalAttackPrefab).GetComponent<NormalAttackButton>();
            NormalAttackBtn.transform.SetParent(transform);
            // This places the button at (198 - 45, -198 + 45) = (153, -153) in window space.
            NormalAttackBtn.transform.localPosition = new Vector3(Size.x / 2 - 45, -Size.y / 2 + 45, 0);
            // These two flags record which toggle is active. Both toggle handlers capture them and
            // keep at most one of them true.
            bool monster = false;
            bool player = false;
            // A target search runs only when nothing is under the pointer and a mode is active.
            // The target chain at the end of this handler always runs, whether or not a search
            // happened.
            NormalAttackBtn.normalBtn.onClick.AddListener(() =>
            {
                if (MapObject.MouseObject == null)
                {
                    if (AttackMode == 1)
                    {
                        //打猎物
                        if (MapObject.MouseObject != null && MapObject.MouseObject.Dead == false) return;
                        // Searching for monsters empties the player history, so switching back to
                        // player mode restarts its cycle from the nearest player.
                        NearbyPlayerObject.Clear();
                        monsterObject.Clear();
                        num.Clear();
                        MapObject temp = null;
                        int index = 0;
                        // A monster becomes a candidate only if it is attackable, was not picked
                        // by an earlier search and has an empty PetOwner. Its index in
                        // monsterObject becomes its key in num.
                        for (int i = 0; i < GameScene.Game.MapControl.Objects.Count; i++)
                        {
                            temp = GameScene.Game.MapControl.Objects[i];
                            if (temp.Race == ObjectType.Monster && GameScene.Game.MapControl.CanAttack(temp) && !NearbyMonsterObject.Contains(temp) && string.IsNullOrEmpty(temp.PetOwner))
                            {
                                monsterObject.Add(temp);
                                // Both positions pass through PointTurn before Functions.Distance,
                                // so the distance is measured in the converted coordinates. The
                                // result is the value stored against the candidate's index.
                                num.Add(index, Functions.Distance(Helpers.instance.PointTurn(GameScene.Game.User.CurrentLocation), Helpers.instance.PointTurn(temp.CurrentLocation)));
                                index++;
                            }
                        }
                        //有时候后找不到攻击对象
                        if (monsterObject.Count > 0)
                        {
                            int key = 0;
                            // The lowest distance is found first, then the first num entry that
                            // has that distance. For example, with entries {0:5, 1:3, 2:3} the
                            // minimum is 3 and the entry found is the one for index 1, the first
                            // of the tied entries in enumeration order.
                            key = num.Min(a => a.Value);
                            var kvp = num.FirstOrDefault(a => a.Value == key);
                            //目标对象不能是宝宝，宝宝不能选做目标
                            if (monsterObject[kvp.Key].MasterName == "")
                            {
                                // When the nearest candidate has a non-empty MasterName,
                                // MouseObject stays null. That candidate is still added to the
                                // history, so the next search moves past it.
                                MapObject.MouseObject = monsterObject[kvp.Key];
                            }
                            //既判断目标是否和目标对象相同
                            NearbyMonsterObject.Add(monsterObject[kvp.Key]);
                            // Example with monsters A, B and C at distances 2, 4 and 6. The first
                            // search picks A and the history becomes [A]. The second picks B and
                            // the history becomes [A, B]. The third sees only C, picks it and
                            // clears the history, so a fourth search starts again from A.
                            if (monsterObject.Count == 1)
                            {
                                NearbyMonsterObject.Clear();
                            }

                            if (MapObject.MouseObject != null)
                            {
                                // A monster with no companion object is shown in the monster box.
                                // Otherwise the box falls back to the current focus object, if
                                // that is a live monster with no companion object.
                                MonsterObject obj = MapObject.MouseObject as MonsterObject;

                                if (obj != null && obj.CompanionObject == null)
                                {
                                    GameScene.Game.MonsterBox.Monster = obj;
                                }
                                else
                                {
                                    obj = GameScene.Game.FocusObject as MonsterObject;

                                    if (obj != null && obj.CompanionObject == null && !GameScene.Game.FocusObject.Dead)
                                    {
                                        GameScene.Game.MonsterBox.Monster = obj;
                                    }
                                }

                                // The picked object becomes the magic target and the focus, so
                                // later skill casts aim at it without another selection.
                                MapObject.MagicObject = MapObject.MouseObject;

                                GameScene.Game.FocusObject = MapObject.MouseObject;

                                // For a dead monster, the collection button is shown only when its
                                // MonsterInfo.AI value is one of the values listed in this switch.
                                // For a live monster it is always hidden.
                                if (obj.Dead)
                                {
                                    switch (obj.MonsterInfo.AI)
                                    {
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 5:
                                        case 6:
                                        case 8:
                                            GameScene.Game.MonsterBox.CollectionButton.Visible = true;
                                            break;
                                        default:
                                            GameScene.Game.MonsterBox.CollectionButton.Visible = false;
                                            break;
                                    }
                                }
                                else
                                {
                                    GameScene.Game.MonsterBox.CollectionButton.Visible = false;
                                }
                            }
                        }
                        else
                        {
                            // When no candidate is left, the history is emptied, so the next
                            // search can consider every monster in range again.
                            NearbyMonsterObject.Clear();
                        }
                    }
                    else if (AttackMode == 2)
                    {
                        //Pk玩家
                        NearbyMonsterObject.Clear();
                        // Player mode uses the same nearest-first scan and history as monster
                        // mode, but it does not filter on PetOwner.
                        playerObject.Clear();
                        num.Clear();
                        MapObject temp = null;
                        int index = 0;
                        for (int i = 0; i < GameScene.Game.MapControl.Objects.Count; i++)
                        {
                            temp = GameScene.Game.MapControl.Objects[i];
                            if (temp.Race == ObjectType.Player && GameScene.Game.MapControl.CanAttack(temp) && !NearbyPlayerObject.Contains(temp))
                            {
                                playerObject.Add(temp);
                                num.Add(index, Functions.Distance(Helpers.instance.PointTurn(GameScene.Game.User.CurrentLocation), Helpers.instance.PointTurn(temp.CurrentLocation)));
                                index++;
                            }
                        }
                        //有时候后找不到攻击对象
                        if (playerObject.Count > 0)
                        {
                            int key = 0;
                            key = num.Min(a => a.Value);
                            var kvp = num.FirstOrDefault(a => a.Value == key);
                            // Unlike monster mode, no MasterName check is made here: the nearest
                            // candidate always becomes MouseObject. It also becomes TargetObject
                            // directly, which the chain below then tests.
                            MapObject.MouseObject = playerObject[kvp.Key];
                            //既判断目标是否和目标对象相同
                            NearbyPlayerObject.Add(playerObject[kvp.Key]);
                            if (playerObject.Count == 1)
                            {
                                NearbyPlayerObject.Clear();
                            }

                            if (MapObject.MouseObject != null)
                            {
                                MapObject.MagicObject = MapObject.MouseObject;

                                MapObject.TargetObject = MapObject.MouseObject;
                            }
                        }
                        else
                        {
                            NearbyPlayerObject.Clear();
                        }
                    }
                }

                // This chain is checked in order and only the first matching branch runs. A live
                // player target sets the shift flag. A dead target is replaced by a live pointer
                // object. With no target, a live pointer object is taken first, then a live focus
                // object. Only when none of these apply, the attack time has passed and the user
                // is not mounted is a plain attack sent.
                if (MapObject.TargetObject != null && !MapObject.TargetObject.Dead && MapObject.TargetObject.Race == ObjectType.Player)
                {
                    CEnvir.Shift = true;
                }
                else if (MapObject.TargetObject != null && MapObject.TargetObject.Dead && MapObject.MouseObject != null && !MapObject.MouseObject.Dead)
                {
                    MapObject.TargetObject = MapObject.MouseObject;
                }
                else if(MapObject.TargetObject == null && MapObject.MouseObject != null && !MapObject.MouseObject.Dead)
                {
                    MapObject.TargetObject = MapObject.MouseObject;
                }
                else if (MapObject.TargetObject == null && GameScene.Game.FocusObject != null && !GameScene.Game.FocusObject.Dead)
                {
                    MapObject.TargetObject = GameScene.Game.FocusObject;
                }
                else if (CEnvir.Now > GameScene.Game.User.AttackTime && GameScene.Game.User.Horse == HorseType.None)
                {
                    // The attack faces the current pointer direction from the user's own tile and
                    // carries no magic and no element, so it is a basic melee swing.
                    MapObject.User.AttemptAction(new ObjectAction(
                        MirAction.Attack,
                        GameScene.Game.MapControl.MouseDirection(),
                        MapObject.User.CurrentLocation,
                        0, MagicType.None, Element.None));
                }
            });

            // Pressing the monster toggle always resets the player toggle's flag and colour first.
            // It then switches monster mode on (AttackMode 1, green) or back off (AttackMode 0,
            // white). Either way the AttackMode setter cancels auto attack.
            NormalAttackBtn.monsterBtn.onClick.AddListener(() =>
            {
                player = false;
                NormalAttackBtn.playerBtn.GetComponent<Image>().color = Color.white;
                if (monster == false)
                {
                    AttackMode = 1;
                    NormalAttackBtn.monsterBtn.GetComponent<Image>().color = Color.green;
                    monster = true;
                    
                }
                else
                {
                    AttackMode = 0;
                    NormalAttackBtn.monsterBtn.GetComponent<Image>().color = Color.white;
                    monster = false;
                    
                }

            });

            // Mirrors the monster toggle: it resets monster mode, then toggles player mode between
            // AttackMode 2 (green) and 0 (white).
            NormalAttackBtn.playerBtn.onClick.AddListener(() =>
            {
                monster = false;
                NormalAttackBtn.monsterBtn.GetComponent<Image>().color = Color.white;
                if (player == false)
                {
                    AttackMode = 2;
                    NormalAttackBtn.playerBtn.GetComponent<Image>().color = Color.green;
                    player = true;
                    
                }
                else
                {
                    AttackMode = 0;
                    NormalAttackBtn.playerBtn.GetComponent<Image>().color = Color.white;
                    player = false;
                    
                }
            });
            #endregion

            #region 技能 skill

            //1
            GameObject skillprefab = Resources.Load("Prefabs/SkillButton") as GameObject;
            // The twelve buttons sit on a ring about 165 to 171 units from the pivot, going
            // anticlockwise from the top. One is at (-10, 170), Four at the left (-170.8, -4.2),
            // Seven at the bottom (-1, -166.6) and Ten at the right (160.5, -3.4).
            SkillButtons[SpellKey.One] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.One].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.One].transform.localPosition = new Vector3(-10f, 170, 0);
            // Only the first two buttons get explicit object names. The other ten keep the names
            // Instantiate gives them.
            SkillButtons[SpellKey.One].gameObject.name = "OneSkill";
            // Each click handler looks up its button in SkillButtons when the click happens, not
            // when the handler is created, and passes the fixed key to UseSkill.
            SkillButtons[SpellKey.One].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.One, SkillButtons[SpellKey.One]);
            });

            //2
            SkillButtons[SpellKey.Two] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Two].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Two].transform.localPosition = new Vector3(-92f, 136.8f, 0);
            SkillButtons[SpellKey.Two].gameObject.name = "TwoSkill";
            SkillButtons[SpellKey.Two].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Two, SkillButtons[SpellKey.Two]);
            });

            //3
            SkillButtons[SpellKey.Three] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Three].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Three].transform.localPosition = new Vector3(-145.2f, 72f, 0);
            SkillButtons[SpellKey.Three].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Three, SkillButtons[SpellKey.Three]);
            });

            //4
            SkillButtons[SpellKey.Four] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Four].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Four].transform.localPosition = new Vector3(-170.8f, -4.2F, 0);
            SkillButtons[SpellKey.Four].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Four, SkillButtons[SpellKey.Four]);
            });

            //5
            SkillButtons[SpellKey.Five] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Five].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Five].transform.localPosition = new Vector3(-144.3f, -80f, 0);
            SkillButtons[SpellKey.Five].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Five, SkillButtons[SpellKey.Five]);
            });

            //6
            SkillButtons[SpellKey.Six] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Six].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Six].transform.localPosition = new Vector3(-79.6f, -140.3f, 0);
            SkillButtons[SpellKey.Six].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Six, SkillButtons[SpellKey.Six]);
            });

            //7
            SkillButtons[SpellKey.Seven] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Seven].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Seven].transform.localPosition = new Vector3(-1, -166.6f, 0);
            SkillButtons[SpellKey.Seven].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Seven, SkillButtons[SpellKey.Seven]);
            });

            //8
            SkillButtons[SpellKey.Eight] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Eight].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Eight].transform.localPosition = new Vector3(76.4f, -144.8f, 0);
            SkillButtons[SpellKey.Eight].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Eight, SkillButtons[SpellKey.Eight]);
            });

            //9
            SkillButtons[SpellKey.Nine] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Nine].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Nine].transform.localPosition = new Vector3(139.1f, -83.7F, 0);
            SkillButtons[SpellKey.Nine].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Nine, SkillButtons[SpellKey.Nine]);
            });

            //10
            SkillButtons[SpellKey.Ten] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Ten].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Ten].transform.localPosition = new Vector3(160.5f, -3.4f, 0);
            SkillButtons[SpellKey.Ten].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Ten, SkillButtons[SpellKey.Ten]);
            });

            //11
            SkillButtons[SpellKey.Eleven] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Eleven].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Eleven].transform.localPosition = new Vector3(138.7f, 80.2f, 0);
            SkillButtons[SpellKey.Eleven].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Eleven, SkillButtons[SpellKey.Eleven]);
            });

            //12
            SkillButtons[SpellKey.Twelve] = Instantiate(skillprefab).GetComponent<SkillButton>();
            SkillButtons[SpellKey.Twelve].transform.SetParent(phoneControl);
            SkillButtons[SpellKey.Twelve].transform.localPosition = new Vector3(73.9f, 141.4f, 0);
            SkillButtons[SpellKey.Twelve].myBtn.onClick.AddListener(() =>
            {
                UseSkill(SpellKey.Twelve, SkillButtons[SpellKey.Twelve]);
            });
            #endregion

            // Icons start hidden until UpdateIcons binds magics. A drag on any single button spins
            // the whole wheel, because each handler rotates the shared pivot.
            SkillButtons.Values.ToList().ForEach(x =>
            {
                x.iconImage.gameObject.SetActive(false);
                // 获取 EventTrigger 事件监听器
                EventTriggerListener.Add(x.transform).onDrag += (e) =>
                {
                    // The pivot's z angle drops by 0.1 degrees per unit of combined drag delta. A
                    // drag of (20, 10) turns the wheel by -3 degrees. Each button is then given
                    // the opposite local z rotation, so the icons stay upright while the ring
                    // turns.
                    phoneControl.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, phoneControl.gameObject.transform.localRotation.eulerAngles.z - (e.delta.x + e.delta.y) * 0.1f));
                    SkillButtons.Values.ToList().ForEach(y =>
                    {
                        y.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -phoneControl.gameObject.transform.localRotation.eulerAngles.z));
                    });
                };
            });

            // Labels run 1 to 12 in the order SkillButtons is enumerated. Cooldown text starts
            // hidden on every button.
            int number = 1;
            //更新快捷键上的按键信息
            foreach (KeyValuePair<Library.SpellKey, SkillButton> pair in this.SkillButtons)
            {
                // Hovering a button publishes its Tag as the game's mouse magic and hides the
                // magic label. For an empty slot the Tag is null. Leaving the button restores the
                // label and clears the mouse magic. Each handler captures its own pair from the
                // loop.
                EventTriggerListener.Add(pair.Value.transform).onPointerEnter += (e) =>
                {
                    GameScene.Game.ShowMagicLable = false;
                    GameScene.Game.MouseMagic = pair.Value.Tag as Library.SystemModels.MagicInfo;
                };
                EventTriggerListener.Add(pair.Value.transform).onPointerExit += (e) =>
                {
                    GameScene.Game.ShowMagicLable = true;
                    GameScene.Game.MouseMagic = null;
                };
                pair.Value.NumText.text = number.ToString();
                pair.Value.CooldownText.gameObject.SetActive(false);
                number++;
            }
        }
        /// <summary>
        /// Start runs after Awake, so the edges are cleared once the window's own setup is
        /// complete.
        /// </summary>
        void Start()
        {
            ClearDrawEdges();
        }

        /// <summary>
        /// Pressing the window moves it to the end of its parent's children, so it draws above its
        /// siblings. The base handler is not called.
        /// </summary>
        public override void OnMouseDown(PointerEventData e)
        {
            transform.SetAsLastSibling();
        }
        /// <summary>
        /// Rebuilds the magic-to-key map from nothing on every call. For each button it takes the
        /// first of the user's magics whose key for the active set equals the button's key. When
        /// the user or game is missing, magic comes out null and the slot is treated as empty.
        /// </summary>
        public void UpdateIcons()
        {
            GameScene.Game.MagicSpellKey.Clear();
            foreach (KeyValuePair<SpellKey, SkillButton> pair in this.SkillButtons)
            {
                ClientUserMagic magic = GameScene.Game?.User?.Magics.Values.FirstOrDefault(x => 
                {
                    switch(SpellSet)
                    {
                        case 1:
                            return x.Set1Key == pair.Key;
                        case 2:
                            return x.Set2Key == pair.Key;
                        case 3:
                            return x.Set3Key == pair.Key;
                        case 4:
                            return x.Set4Key == pair.Key;
                    }
                    return false;
                });
                // Tag becomes the bound MagicInfo, or null for an empty slot. Hover handlers and
                // SkillColdDown read it later, so this line decides what both of them act on.
                pair.Value.Tag = magic?.Info;
                if(magic!=null)
                {
                    pair.Value.iconImage.gameObject.SetActive(true);
                    // The texture is taken from the image control's library at index
                    // magic.Info.Icon + 1 and shown at its native size, fully opaque.
                    pair.Value.iconImage.texture = imageControl.Library.CreateImage(magic.Info.Icon + 1, ImageType.Image).Image;
                    pair.Value.iconImage.SetNativeSize();
                    pair.Value.iconImage.canvasRenderer.SetAlpha(1F);
                    // The setting overlay is hidden while a magic is bound and shown again in the
                    // empty-slot branch.
                    pair.Value.setting.gameObject.SetActive(false);
                    // Reads the DescriptionAttribute on the SpellKey enum member for this button.
                    // Its text, or null when the member has no attribute, becomes the key label in
                    // the config box.
                    DescriptionAttribute description = typeof(SpellKey).GetMember(pair.Key.ToString())[0].GetCustomAttribute<DescriptionAttribute>();
                    // For each listed class, a magic is matched to the first of config slots 1 to
                    // 4 that is currently checked, whose image index equals the magic's Icon, and
                    // whose index is in that class's listed set. Only one slot can match per
                    // button because of the else-if chain. Classes not listed here leave the
                    // config box untouched.
                    switch (GameScene.Game.User.Class)
                    {
                        case MirClass.Warrior:
                            //野蛮冲刺
                            if ((GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 26 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 35 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 34 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell1KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell1CheckBox.Checked = Config.Spell1;
                                // The checkbox is reset from the saved Config value first. If that
                                // leaves the slot unchecked, continue moves on to the next button,
                                // so this magic is not recorded as the slot's magic or added to
                                // MagicSpellKey.
                                if (GameScene.Game.ConfigBox.Spell1CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell1Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell1Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 26 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 35 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 34 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell2KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell2CheckBox.Checked = Config.Spell2;
                                if (GameScene.Game.ConfigBox.Spell2CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell2Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell2Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 26 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 35 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 34 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell3KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell3CheckBox.Checked = Config.Spell3;
                                if (GameScene.Game.ConfigBox.Spell3CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell3Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell3Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 26 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 35 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 34 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell4KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell4CheckBox.Checked = Config.Spell4;
                                if (GameScene.Game.ConfigBox.Spell4CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell4Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell4Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            break;
                        // Same slot-matching pattern as the warrior branch, using the set of magic
                        // indices listed here.
                        case MirClass.Wizard:
                            //火球
                            if ((GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 1 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 40 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 11 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 74 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell1KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell1CheckBox.Checked = Config.Spell1;
                                if (GameScene.Game.ConfigBox.Spell1CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell1Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell1Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 1 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 40 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 11 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 74 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell2KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell2CheckBox.Checked = Config.Spell2;
                                if (GameScene.Game.ConfigBox.Spell2CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell2Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell2Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 1 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 40 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 11 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 74 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell3KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell3CheckBox.Checked = Config.Spell3;
                                if (GameScene.Game.ConfigBox.Spell3CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell3Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell3Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 1 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 40 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 11 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 74 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell4KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell4CheckBox.Checked = Config.Spell4;
                                if (GameScene.Game.ConfigBox.Spell4CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell4Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell4Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            break;
                        // Same slot-matching pattern again, using the set of magic indices listed
                        // here.
                        case MirClass.Taoist:
                            //灵魂火符
                            if ((GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 6 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 13 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 38 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell1CheckBox.Checked && magic.Info.Index == 37 && GameScene.Game.ConfigBox.Spell1Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell1KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell1CheckBox.Checked = Config.Spell1;
                                if (GameScene.Game.ConfigBox.Spell1CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell1Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell1Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 6 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 13 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 38 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell2CheckBox.Checked && magic.Info.Index == 37 && GameScene.Game.ConfigBox.Spell2Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell2KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell2CheckBox.Checked = Config.Spell2;
                                if (GameScene.Game.ConfigBox.Spell2CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell2Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell2Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 6 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 13 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 38 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell3CheckBox.Checked && magic.Info.Index == 37 && GameScene.Game.ConfigBox.Spell3Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell3KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell3CheckBox.Checked = Config.Spell3;
                                if (GameScene.Game.ConfigBox.Spell3CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell3Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell3Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            else if ((GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 6 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 13 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 38 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon) ||
                                (GameScene.Game.ConfigBox.Spell4CheckBox.Checked && magic.Info.Index == 37 && GameScene.Game.ConfigBox.Spell4Img.Index == magic.Info.Icon))
                            {
                                GameScene.Game.ConfigBox.Spell4KeyLabel.Text = description?.Description;
                                GameScene.Game.ConfigBox.Spell4CheckBox.Checked = Config.Spell4;
                                if (GameScene.Game.ConfigBox.Spell4CheckBox.Checked == false) continue;
                                GameScene.Game.ConfigBox.Spell4Key = pair.Key;
                                GameScene.Game.ConfigBox.Spell4Magic = magic;
                                GameScene.Game.MagicSpellKey.Add(magic, pair.Key);
                            }
                            break;
                    }
                }
                else
                {
                    // For an empty slot the icon and any cooldown countdown are hidden and the
                    // setting overlay is shown, so a slot that held a magic under another set does
                    // not keep showing its old state.
                    pair.Value.iconImage.gameObject.SetActive(false);
                    pair.Value.CooldownText.gameObject.SetActive(false);
                    pair.Value.setting.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Forwards only the key. GameScene.Game.UseMagic decides which magic to cast for that key.
        /// </summary>
        public void UseSkill(SpellKey spellKey, SkillButton skill)
        {
            GameScene.Game.UseMagic(spellKey);
        }

        //冷却时间
        public void SkillColdDown(MagicInfo magicInfo)
        {
            // Buttons with no Tag, or whose magic is already past NextCast, have their countdown
            // text hidden. Among the buttons still cooling down, only the one whose Tag equals the
            // passed magic starts a new countdown; the others keep their current display.
            foreach (var item in SkillButtons)
            {
                MagicInfo tag = item.Value.Tag as MagicInfo;
                if (tag == null)
                {
                    item.Value.CooldownText.gameObject.SetActive(false);
                    continue;
                }
                // The button's MagicInfo is used as the key into the user's magics to get the
                // NextCast time for that slot.
                ClientUserMagic userMagic = GameScene.Game.User.Magics[tag];
                if (CEnvir.Now >= userMagic.NextCast)
                {
                    item.Value.CooldownText.gameObject.SetActive(false);
                    continue;
                }
                if (magicInfo == tag)
                {
                    // The remaining time is rounded up to whole seconds, so 2.3 seconds left shows
                    // as 3 and 0.1 seconds shows as 1. The same value seeds both the cd and times
                    // fields on the button.
                    int remaining = (int)Math.Ceiling((userMagic.NextCast - CEnvir.Now).TotalSeconds);
                    item.Value.CooldownText.gameObject.SetActive(true);
                    item.Value.isCoolDown = true;
                    item.Value.cd = remaining;
                    item.Value.times = remaining;
                }
            }
        }
        /// <summary>
        /// Base disposal runs first. On a disposing call the buttons are destroyed and the map
        /// cleared, then the pivot's game object is destroyed and the image control disposed unless
        /// it already is. Because the fields are nulled and the map is emptied, a repeated call
        /// finds nothing left to release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                foreach (SkillButton button in SkillButtons.Values)
                {
                    if (button != null)
                        Destroy(button);
                }
                SkillButtons.Clear();
                if (this.phoneControl != null)
                {
                    UnityEngine.Object.Destroy(this.phoneControl.gameObject);
                    this.phoneControl = null;
                }
                if (this.imageControl != null)
                {
                    if (!imageControl.IsDisposed)
                        imageControl.Dispose();
                    imageControl = null;
                }
            }
        }

        /// <summary>
        /// An empty override, so none of the base class's Process logic runs for this window.
        /// </summary>
        public override void Process()
        {
        }
    }
}
