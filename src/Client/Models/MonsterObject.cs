/*
 * Turns server actions into monster animations and draws each monster from pooled Unity images
 * that are created on first use and then updated in place. SetAnimation picks CurrentAnimation and
 * CurrentFrame, which the body drawing then relies on. Draw works out a vertical offset and passes
 * it to DrawBody. DrawBody keeps the body layers, the attack-check marker and an overlay blend
 * image in fields that persist from frame to frame, and it attaches a click handler the first
 * time. DrawHealth sizes a health bar from the DataDictionary entry for this ObjectID and releases
 * both bar images to the pool whenever the bar should not show.
 */
using Library;
using UnityEngine;
using Library.SystemModels;
using UnityEngine.UI;
using Client.Models;
using System;
using Client.Envir;
using Client.Scenes.Views;
using Client.Scenes;
using Client.Utils;
using Client.Scenes.PopUps;

namespace Client.Models
{
    public sealed partial class MonsterObject : MapObject
    {
        /// <summary>
        /// Maps the action to a MirAnimation, stores it as CurrentAnimation and looks up its
        /// frames. An action missing from the switch throws ArgumentOutOfRangeException.
        /// </summary>
        public override void SetAnimation(ObjectAction action)
        {
            MirAnimation animation;
            switch (action.Action)
            {
                case MirAction.Standing:
                    // For these three images, the Extra flag chooses between Standing and Special
                    // and ignores buffs.
                    if (Image == MonsterImage.虹魔教主_变服融合1 ||
                        Image == MonsterImage.虹魔教主_变服融合2_不动 ||
                        Image == MonsterImage.恶虹勇士)
                    {
                        if (Extra)
                        {
                            animation = MirAnimation.Standing;
                        }
                        else
                        {
                            animation = MirAnimation.Special;
                        }
                    }
                    else
                    {
                        animation = MirAnimation.Standing;
                        // While the Invincibility buff is visible the monster loops Revive. On the
                        // first Standing after the buff ends, CurrentAnimation is still Revive, so
                        // Standing1 plays. On the Standing after that, CurrentAnimation is
                        // Standing1, so plain Standing plays.
                        if (VisibleBuffs.Contains(BuffType.Invincibility))
                            animation = MirAnimation.Revive;
                        else if (CurrentAnimation == MirAnimation.Revive)
                            animation = MirAnimation.Standing1;
                    }

                    break;
                case MirAction.Moving:
                    animation = MirAnimation.Walking;
                    break;
                case MirAction.Attack1:
                    animation = MirAnimation.Attack1;
                    break;
                case MirAction.Attack2:
                    animation = MirAnimation.Attack2;
                    break;
                case MirAction.Attack3:
                    animation = MirAnimation.Attack3;
                    break;
                case MirAction.Struck:
                    // The first Extra value is read as the MagicType that caused the hit, so a
                    // Struck action needs at least one Extra value.
                    MagicType magic = (MagicType) action.Extra[0];
                    animation = MirAnimation.Struck;
                    // Struck is the default, and the poison-dart explosion replaces it with
                    // MoKang.
                    if (magic == MagicType.毒术_飞行毒镖爆炸)
                    {
                        animation = MirAnimation.MoKang;
                    }

                    // This switch can override again. A magic type not listed keeps Struck, or
                    // MoKang from the check above.
                    switch (magic)
                    {
                        case MagicType.钢铠阵_被弹飞击打3级:
                            animation = MirAnimation.Attack2;
                            break;
                        case MagicType.六道轮回:
                            animation = MirAnimation.Attack3;
                            break;
                        case MagicType.钢铠阵_被弹飞击打2级:
                            animation = MirAnimation.MagicAttack;
                            break;
                        case MagicType.钢铠阵_被弹飞击打1级:
                            animation = MirAnimation.MagicAttack3;
                            break;
                        case MagicType.灵波万丈开_被弹飞击打1级:
                            animation = MirAnimation.MagicAttack1;
                            break;
                        case MagicType.灵波万丈开_被弹飞击打2级:
                            animation = MirAnimation.MagicAttack2;
                            break;
                    }

                    break;
                case MirAction.Harvest:
                    animation = MirAnimation.Harvest;
                    break;
                case MirAction.Die:
                    // The Skeleton flag swaps the normal death animation for the Skeleton one.
                    animation = Skeleton ? MirAnimation.Skeleton : MirAnimation.Die;
                    break;
                case MirAction.Dead:
                    animation = MirAnimation.DeadIdle;
                    break;
                case MirAction.Spawn:
                    animation = MirAnimation.Appearance;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            CurrentAnimation = animation;

            // TryGetValue leaves CurrentFrame at its default on a miss, so EmptyFrame is set
            // explicitly to give later frame code a non-null frame.
            if (!Frames.TryGetValue(CurrentAnimation, out CurrentFrame))
                CurrentFrame = Frame.EmptyFrame;
        }

        /// <summary>
        /// Runs after the base class has rebuilt the labels. It hooks clicks on the name label and
        /// parents both labels under MonsterTrans, so they follow the monster's transform.
        /// </summary>
        public override void NameChanged()
        {
            base.NameChanged();
            if (NameLabel != null && MonsterTrans != null)
            {
                NameLabel.MouseClick += (o, e) =>
                {
                    // A click makes this monster the MouseObject. The MonsterBox collection button
                    // is shown only when the monster is dead and its AI is 1, 2, 3, 5, 6 or 8. It
                    // is hidden for living monsters and for every other AI value.
                    MouseObject = this;

                    if (Dead)
                    {
                        switch (MonsterInfo.AI)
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
                };

                NameLabel.transform.SetParent(MonsterTrans);
            }

            if (TitleNameLabel != null && MonsterTrans != null)
            {
                TitleNameLabel.transform.SetParent(MonsterTrans);
            }
        }

        /// <summary>
        /// Does nothing without a body library or while invisible. y is a field, reset from DrawY
        /// on each call.
        /// </summary>
        public override void Draw()
        {
            if (BodyLibrary == null || !Visible) return;
            y = DrawY;
            // Two images are drawn higher by subtracting 32 or 128 from y. Every other image uses
            // DrawY unchanged.
            switch (Image)
            {
                case MonsterImage.抗神熔杀者:
                    y -= 32;
                    break;
                case MonsterImage.虹魔教主:
                    y -= 128;
                    break;
            }

            DrawShadow(DrawX, y);
            DrawBody(DrawX, y);
        }

        /// <summary>
        /// The body is empty, so Draw's shadow step draws nothing for monsters.
        /// </summary>
        public void DrawShadow(int x, int y)
        {
        }

        /// <summary>
        /// Each image field is filled by a Create call the first time and updated with a Change
        /// call afterwards. The same pooled objects therefore move with the monster instead of
        /// being rebuilt every frame.
        /// </summary>
        public void DrawBody(int x, int y)
        {
            switch (Image)
            {
                // This image draws its body as a blend image rather than a raw image, still stored
                // in BodyRawImage1.
                case MonsterImage.霸涅流璃://变色魔混沌血池
                    if (BodyRawImage1 == null)
                        BodyRawImage1 = BodyLibrary.CreateBlendImage(MonsterTrans, BodyFrame, x, y, DrawColour, true, Opacity);
                    else
                        BodyLibrary.ChangeBlendImage(BodyRawImage1, BodyFrame, x, y, DrawColour, true, Opacity);
                    break;
                // Three layers from the same library are stacked at one position. For example,
                // BodyFrame 120 draws frames 120, 1120 and 2120.
                case MonsterImage.冥虹神龙:
                    if (BodyRawImage1 == null)
                        BodyRawImage1 = BodyLibrary.CreateRawImage(MonsterTrans, BodyFrame, x, y, DrawColour, true, Opacity);
                    else
                        BodyLibrary.ChangeImage(BodyRawImage1, BodyFrame, x, y, DrawColour, true, Opacity);

                    if (BodyRawImage2 == null)
                        BodyRawImage2 = BodyLibrary.CreateRawImage(MonsterTrans, BodyFrame + 1000, x, y, DrawColour, true, Opacity);
                    else
                        BodyLibrary.ChangeImage(BodyRawImage2, BodyFrame + 1000, x, y, DrawColour, true, Opacity);
                    
                    if (BodyRawImage3 == null)
                        BodyRawImage3 = BodyLibrary.CreateRawImage(MonsterTrans, BodyFrame + 2000, x, y, DrawColour, true, Opacity);
                    else
                        BodyLibrary.ChangeImage(BodyRawImage3, BodyFrame + 2000, x, y, DrawColour, true, Opacity);
                    break;
                default:
                    if (BodyRawImage1 == null)
                        BodyRawImage1 = BodyLibrary.CreateRawImage(MonsterTrans, BodyFrame, x, y, DrawColour, true, Opacity);
                    else
                        BodyLibrary.ChangeImage(BodyRawImage1, BodyFrame, x, y, DrawColour, true, Opacity);
                    break;
            }

            // The marker is shown only while CheckEffect is set, the monster is alive and
            // MapControl.CanAttack accepts it. It uses interface frame 164, offset by -21 and -12
            // from the body point.
            if (CheckEffect && !Dead) //法师免疫蛛网石化效果判断
            {
                if (InterfaceLibrary != null)
                {
                    if (GameScene.Game.MapControl.CanAttack(this))
                    {
                        if (CheckRawImage == null)
                            CheckRawImage = InterfaceLibrary.CreateRawImage(MonsterTrans, 164, x - 21, y - 12, Color.white);
                        else
                            InterfaceLibrary.ChangeImage(CheckRawImage, 164, x - 21, y - 12, Color.white);
                    }
                    else if (CheckRawImage != null)
                    {
                        // Releasing the image to the pool and clearing the field makes the next
                        // visible frame create a fresh marker.
                        PoolManager.Instance.Release(CheckRawImage.gameObject);
                        CheckRawImage = null;
                    }
                }
            }
            else
            {
                if (CheckRawImage != null)
                {
                    PoolManager.Instance.Release(CheckRawImage.gameObject);
                    CheckRawImage = null;
                }
            }

            // isAddClick makes sure the listener is added only once. Without it, every draw would
            // stack another handler on BodyRawImage1, which is reused rather than recreated.
            if (BodyRawImage1 != null && !isAddClick)
            {
                // Clicking the body applies the same selection and collection-button rule as
                // clicking the name label.
                EventTriggerListener.Add(BodyRawImage1.transform).onPointerClick += (o) =>
                {
                    MouseObject = this;

                    if (Dead)
                    {
                        switch (MonsterInfo.AI)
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
                };
                isAddClick = true;
            }

            //红月魔尊反光特效
            library = null;
            // library is a shared field cleared first, so a failed TryGetValue leaves it null and
            // nothing is drawn for that image.
            switch (Image)
            {
                case MonsterImage.骷髅炎魔:
                    // The overlay is skipped while dying. It uses frame DrawFrame + 2000 from the
                    // Monster library.
                    if (CurrentAction != MirAction.Die)
                    {
                        if (CEnvir.LibraryList.TryGetValue(LibraryFile.Monster, out library))
                        {
                            if (BodyBlendRawImage == null)
                                BodyBlendRawImage = library.CreateBlendImage(MonsterTrans, DrawFrame + 2000, x, y, Color.white);
                            else
                                library.ChangeBlendImage(BodyBlendRawImage, DrawFrame + 2000, x, y, Color.white);
                        }
                    }
                    break;
                // Same pattern with a 500-frame offset in Monster8.
                case MonsterImage.忧心恶魔:
                    if (CurrentAction != MirAction.Die)
                    {
                        if (CEnvir.LibraryList.TryGetValue(LibraryFile.Monster8, out library))
                        {
                            if (BodyBlendRawImage == null)
                                BodyBlendRawImage = library.CreateBlendImage(MonsterTrans, DrawFrame + 500, x, y, Color.white);
                            else
                                library.ChangeBlendImage(BodyBlendRawImage, DrawFrame + 500, x, y, Color.white);
                        }
                    }
                    break;
                // Here the overlay frame matches DrawFrame exactly, drawn from Monster14.
                case MonsterImage.红月魔尊:
                    if (CurrentAction != MirAction.Die)
                    {
                        if (CEnvir.LibraryList.TryGetValue(LibraryFile.Monster14, out library))
                        {
                            if (BodyBlendRawImage == null)
                                BodyBlendRawImage = library.CreateBlendImage(MonsterTrans, DrawFrame, x, y, Color.white);
                            else
                                library.ChangeBlendImage(BodyBlendRawImage, DrawFrame, x, y, Color.white);
                        }
                    }
                    break;
                case MonsterImage.骷髅坦克精英:
                    if (CurrentAction != MirAction.Die)
                    {
                        if (CEnvir.LibraryList.TryGetValue(LibraryFile.Monster12, out library))
                        {
                            // The overlay follows the map's shared Animation counter instead of
                            // the monster's own frame. It cycles through frames 1400 to 1429; for
                            // example, Animation 95 gives 95 % 30 = 5, which draws frame 1405.
                            if (BodyBlendRawImage == null)
                                BodyBlendRawImage = library.CreateBlendImage(MonsterTrans, (GameScene.Game.MapControl.Animation % 30) + 1400, x, y, Color.white);
                            else
                                library.ChangeBlendImage(BodyBlendRawImage, (GameScene.Game.MapControl.Animation % 30) + 1400, x, y, Color.white);
                        }
                    }

                    break;
            }

        }

        /// <summary>
        /// Every early exit releases both bar images and clears their fields before returning. The
        /// bar draws only when all checks pass and the health fraction is above zero.
        /// </summary>
        public override void DrawHealth()
        {
            // A monster whose PetOwner is the user's name keeps its bar even when it is not
            // Visible.
            if (!Config.ShowMonsterHealth || (!Visible && PetOwner != User.Name))
            {
                if (HealthRawImage1 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage1.gameObject);
                    HealthRawImage1 = null;
                }

                if (HealthRawImage2 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage2.gameObject);
                    HealthRawImage2 = null;
                }

                return;
            }

            // Monsters with a negative AI value never get a bar.
            if (MonsterInfo.AI < 0)
            {
                if (HealthRawImage1 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage1.gameObject);
                    HealthRawImage1 = null;
                }

                if (HealthRawImage2 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage2.gameObject);
                    HealthRawImage2 = null;
                }

                return;
            }

            data = null;
            // Health values come from the DataDictionary entry for ObjectID. With no entry there
            // is nothing to size the bar from.
            if (!GameScene.Game.DataDictionary.TryGetValue(ObjectID, out data))
            {
                if (HealthRawImage1 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage1.gameObject);
                    HealthRawImage1 = null;
                }

                if (HealthRawImage2 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage2.gameObject);
                    HealthRawImage2 = null;
                }

                return;
            }

            // A zero MaxHealth hides the bar, which also prevents the division by zero below.
            if (data.MaxHealth == 0)
            {
                if (HealthRawImage1 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage1.gameObject);
                    HealthRawImage1 = null;
                }

                if (HealthRawImage2 != null)
                {
                    PoolManager.Instance.Release(HealthRawImage2.gameObject);
                    HealthRawImage2 = null;
                }

                return;
            }
            else
            {
                library = null;
                // If the Prguse library is missing, the method returns without releasing anything,
                // so existing bars stay as they were last drawn.
                if (!CEnvir.LibraryList.TryGetValue(LibraryFile.Prguse, out library))
                {
                    return;
                }
                // The sum of Health and CurrentHP is divided by MaxHealth and clamped to the range
                // 0 to 1. For example, Health 300, CurrentHP -50 and MaxHealth 1000 give 0.25, and
                // any overshoot is capped at 1.
                percent = Math.Min(1F, Math.Max(0.0F, (float)(data.Health + CurrentHP) / data.MaxHealth));


                if (percent == 0.0F)
                {
                    if (HealthRawImage1 != null)
                    {
                        PoolManager.Instance.Release(HealthRawImage1.gameObject);
                        HealthRawImage1 = null;
                    }

                    if (HealthRawImage2 != null)
                    {
                        PoolManager.Instance.Release(HealthRawImage2.gameObject);
                        HealthRawImage2 = null;
                    }

                    return;
                }
                else
                {
                    // The width of frame 79 sets the full bar length. If it is 32 pixels wide, a
                    // fraction of 0.25 crops the fill to 8 pixels.
                    size = library.GetSize(79);
                    if (HealthRawImage1 == null)
                    {
                        HealthRawImage1 = library.CreateRawImage(MonsterTrans, 80, DrawX, DrawY - 55, Color.white, false); ;
                        // Moving the bar to the last sibling under MonsterTrans makes it render
                        // after, and so on top of, the body images.
                        HealthRawImage1.transform.SetAsLastSibling();
                    }
                    else
                    {
                        library.ChangeImage(HealthRawImage1, 80, DrawX, DrawY - 55, Color.white, false);
                    }

                    if (HealthRawImage2 == null)
                    {
                        // The fill is frame 79, drawn one pixel inside frame 80 and cropped to the
                        // health fraction. It is yellow when PetOwner is non-empty and a fixed RGB
                        // colour otherwise.
                        HealthRawImage2 = library.CreateRawImage(MonsterTrans, 79, DrawX + 1, DrawY - 55 + 1, !string.IsNullOrEmpty(PetOwner) ? Color.yellow : new Color(0.0F, 0.7843137F, 0.2901961F, 1.0F), new Rectangle(0, 0, (int)(size.x * percent), size.y));
                        HealthRawImage2.transform.SetAsLastSibling();
                    }
                    else
                    {
                        library.ChangeImage(HealthRawImage2,
                            79,
                            DrawX + 1,
                            DrawY - 55 + 1,
                            !string.IsNullOrEmpty(PetOwner) ? Color.yellow : new Color(0.0F, 0.7843137F, 0.2901961F, 1.0F),
                            new Rectangle(0, 0, (int)(size.x * percent), size.y));
                    }
                }
            }
        }

        public override void DrawName()
        {
            // Invisible monsters skip the base name drawing entirely.
            if(!Visible) return;
            base.DrawName();
        }
    }
}
