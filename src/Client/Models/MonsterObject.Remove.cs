/*
 * Tears down a monster's on-screen pieces when it leaves the view. Base teardown runs first. Then
 * each shadow, body, blend and health image, and the monster's root transform, is handed back to
 * the PoolManager and its field is set to null. Every release is guarded by a null check, so parts
 * that were never created are skipped. Last, the click flag is reset.
 */
using Library;
using Library.Network.ServerPackets;
using Library.SystemModels;
using System.Collections.Generic;
using Client.Envir;
using Client.Extends;
using Client.Models.SoundAnimatons;
using Client.Scenes;
using Library.Network.ClientPackets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;

namespace Client.Models
{
    public sealed partial class MonsterObject : MapObject
    {
        public override void Remove()
        {
            // Shared MapObject cleanup runs before any of this class's pooled objects are
            // released.
            base.Remove();

            if (ShadowRawImage1 != null)
            {
                PoolManager.Instance.Release(ShadowRawImage1.gameObject);
                // Clearing the field right after the release means a second Remove call skips this
                // image instead of releasing the same pooled object again.
                ShadowRawImage1 = null;
            }

            if (ShadowRawImage2 != null)
            {
                PoolManager.Instance.Release(ShadowRawImage2.gameObject);
                ShadowRawImage2 = null;
            }


            if (ShadowRawImage3 != null)
            {
                PoolManager.Instance.Release(ShadowRawImage3.gameObject);
                ShadowRawImage3 = null;
            }

            // Of the images here, only the first body image has pointer-click handling attached,
            // so only it needs listener cleanup before release.
            if (BodyRawImage1 != null)
            {

                EventTriggerListener.Add(BodyRawImage1.transform).onPointerClick -=
                    new EventTriggerListener.VoidDelegate(o =>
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

                    });
                // The listener is taken off the body transform before that object goes back to the
                // pool.
                EventTriggerListener.Remove(BodyRawImage1.transform);

                PoolManager.Instance.Release(BodyRawImage1.gameObject);
                BodyRawImage1 = null;
            }

            if (BodyRawImage2 != null)
            {
                PoolManager.Instance.Release(BodyRawImage2.gameObject);
                BodyRawImage2 = null;
            }

            if (BodyRawImage3 != null)
            {
                PoolManager.Instance.Release(BodyRawImage3.gameObject);
                BodyRawImage3 = null;
            }



            if (BodyBlendRawImage != null)
            {
                PoolManager.Instance.Release(BodyBlendRawImage.gameObject);
                BodyBlendRawImage = null;
            }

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


            // The root transform is released after all the images that belong to this monster.
            if (MonsterTrans != null)
            {
                PoolManager.Instance.Release(MonsterTrans.gameObject);
                MonsterTrans = null;
            }

            // Reset together with the image release, so a later setup of this object sees the
            // click handling as not yet added.
            isAddClick = false;
        }

    }
}
