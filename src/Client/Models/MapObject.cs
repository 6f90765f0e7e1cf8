// Base of every object shown on the map (players, monsters, NPCs, items).
using System;
using System.Collections.Generic;
using Client.Controls;
using Client.Envir;
using Client.Scenes;
using Library;
using UnityEngine;

namespace Client.Models
{
    /// <summary>
    /// Abstract base for map objects; each subclass supplies SetAnimation. The static fields are
    /// selections shared by every object (the user, the magic target, the attack target and the
    /// tapped object), and Remove clears any of them that still point at the object being removed.
    /// </summary>
    public abstract class MapObject
    {
        /// <summary>
        /// The player's own character; GameScene.User reads and writes this same static field
        /// rather than keeping its own copy.
        /// </summary>
        public static UserObject User;
        /// <summary>
        /// Shared by all objects; under auto-attack UserObject.ProcessTarget sets both, together
        /// with MouseObject, to the nearest attackable monster.
        /// </summary>
        public static MapObject MagicObject, TargetObject;
        private static MapObject _MouseObject;
        // The object the player tapped (or the attack chose): a monster shows in the monster window.
        public static MapObject MouseObject
        {
            get { return _MouseObject; }
            set
            {
                // Only a MonsterObject is pushed into the monster window, and only once the scene
                // and its window exist; setting a player or null leaves the window's monster
                // unchanged.
                _MouseObject = value;
                if (value is MonsterObject monster && GameScene.Game?.MonsterBox != null) GameScene.Game.MonsterBox.Monster = monster;
            }
        }

        public uint ObjectID;
        public ObjectType Race;
        public bool Visible = true, Dead;
        public string PetOwner, MasterName;
        public int CurrentHP;
        public Vector2Int CurrentLocation;
        public MirDirection Direction;
        public MirAction CurrentAction;
        public MirAnimation CurrentAnimation;
        /// <summary>
        /// Animation-to-frame table; PlayerObject.SetAnimation falls back to Frame.EmptyFrame when
        /// CurrentAnimation has no entry here.
        /// </summary>
        public Dictionary<MirAnimation, Frame> Frames = new Dictionary<MirAnimation, Frame>();
        /// <summary>
        /// Starting at EmptyFrame keeps DrawFrame at 0 + FrameIndex before any animation is set.
        /// </summary>
        public Frame CurrentFrame = Frame.EmptyFrame;
        public int FrameIndex;
        public List<BuffType> VisibleBuffs = new List<BuffType>();
        public DXLabel NameLabel, TitleNameLabel;
        public int DrawX, DrawY;
        public Color DrawColour = Color.white;
        public float Opacity = 1F;
        public MirLibrary BodyLibrary, InterfaceLibrary;
        public int BodyOffSet;

        /// <summary>
        /// Index of the image to draw, found by adding the position within the animation to the
        /// animation's start: StartIndex 80 with FrameIndex 3 gives 83. BodyFrame adds BodyOffSet
        /// to that, so an offset of 1000 gives 1083.
        /// </summary>
        public virtual int DrawFrame => CurrentFrame.StartIndex + FrameIndex;
        public virtual int BodyFrame => DrawFrame + BodyOffSet;

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                // An equal name returns early, so NameChanged runs only on a real change; in
                // PlayerObject that also means one more click handler is added per change.
                if (_Name == value) return;
                _Name = value;
                NameChanged();
            }
        }

        public abstract void SetAnimation(ObjectAction action);

        public virtual void NameChanged()
        {
            if (NameLabel != null) NameLabel.Text = Name;
        }

        public virtual void Draw() { }
        public virtual void DrawHealth() { }

        public virtual void DrawName()
        {
            // The label sits 60 units above the object's draw position.
            if (NameLabel != null) NameLabel.Location = new Vector2Int(DrawX, DrawY - 60);
        }

        public virtual void Remove()
        {
            // The order matters: every static selection, the scene's focus and the monster window
            // are cleared before the object leaves the map list, so no window or targeting step
            // keeps a removed object.
            if (MouseObject == this) MouseObject = null;
            if (TargetObject == this) TargetObject = null;
            if (MagicObject == this) MagicObject = null;
            if (GameScene.Game?.FocusObject == this) GameScene.Game.FocusObject = null;
            if (GameScene.Game?.MonsterBox?.Monster == this) GameScene.Game.MonsterBox.Monster = null;
            GameScene.Game?.MapControl?.Objects.Remove(this);
            // Labels are disposed only if not already disposed. Both fields are then nulled, so a
            // later NameChanged or DrawName skips them.
            if (NameLabel != null && !NameLabel.IsDisposed) NameLabel.Dispose();
            if (TitleNameLabel != null && !TitleNameLabel.IsDisposed) TitleNameLabel.Dispose();
            NameLabel = TitleNameLabel = null;
        }
    }

    public sealed class Frame
    {
        /// <summary>
        /// A single shared instance, handed to every object whose current animation has no frame.
        /// </summary>
        public static Frame EmptyFrame = new Frame(0, 0, 0, TimeSpan.Zero);

        public int StartIndex, FrameCount, OffSet;
        public TimeSpan Delay;

        public Frame(int startIndex, int frameCount, int offSet, TimeSpan delay)
        {
            StartIndex = startIndex;
            FrameCount = frameCount;
            OffSet = offSet;
            Delay = delay;
        }
    }
}
