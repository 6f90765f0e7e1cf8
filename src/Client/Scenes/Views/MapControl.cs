// The map view: objects on the current map, mouse/joystick state and automatic path walking.
using System.Collections.Generic;
using System.Linq;
using Client.Controls;
using Client.Envir;
using Client.Models;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Scenes.Views
{
    public sealed class MapControl : DXControl
    {
        public MapInfo MapInfo;
        public List<MapObject> Objects = new List<MapObject>();
        public PointerEventData.InputButton MapButtons = PointerEventData.InputButton.Middle;
        public float ControlKeyAngle;
        public int Animation;
        public const int MoveDelay = 600;
        public PathFinder PathFinder;
        public List<Vector2Int> CrossMapLocation = new List<Vector2Int>();
        public List<Node> CurrentPath = new List<Node>();
        public bool AutoPath, IsCrossMap, ShowNpcBtn;
        public QuestData quest;

        public bool CanAttack(MapObject ob)
        {
            if (ob == null || ob == MapObject.User || ob.Dead) return false;
            switch (ob.Race)
            {
                case ObjectType.Player:
                    return true;
                case ObjectType.Monster:
                    return string.IsNullOrEmpty(ob.PetOwner) || ob.PetOwner != MapObject.User?.Name;
                default:
                    return false;
            }
        }

        // The joystick angle (0 = up, clockwise) rounded to one of the eight directions.
        public MirDirection MouseDirection()
        {
            return (MirDirection)((int)((ControlKeyAngle + 22.5F) / 45F) % 8);
        }

        // The one of the eight directions that leads from one cell towards another.
        public static MirDirection DirectionTo(Vector2Int from, Vector2Int to)
        {
            Vector2Int d = to - from;
            return (MirDirection)(((int)System.Math.Round(System.Math.Atan2(System.Math.Sign(d.x), -System.Math.Sign(d.y)) / (System.Math.PI / 4)) + 8) % 8);
        }

        public void Process()
        {
            Animation++;
            // While the joystick is held the user walks a step at a time the way it points.
            UserObject user = MapObject.User;
            if (GameScene.Game != null && MouseControl == GameScene.Game.ControlKeyBox && user != null && !user.Dead && CEnvir.Now >= user.MoveTime)
            {
                user.MoveTime = CEnvir.Now.AddMilliseconds(MoveDelay);
                user.AttemptAction(new ObjectAction(MirAction.Moving, MouseDirection(), user.CurrentLocation));
            }
            // Otherwise a path being followed is walked a step at a time to its end.
            else if (AutoPath && user != null && !user.Dead && CEnvir.Now >= user.MoveTime)
            {
                while (CurrentPath.Count > 0 && CurrentPath[0].Location == user.CurrentLocation) CurrentPath.RemoveAt(0);
                if (CurrentPath.Count == 0) AutoPath = false;
                else
                {
                    user.MoveTime = CEnvir.Now.AddMilliseconds(MoveDelay);
                    user.AttemptAction(new ObjectAction(MirAction.Moving, DirectionTo(user.CurrentLocation, CurrentPath[0].Location), user.CurrentLocation));
                }
            }
            // Otherwise the user acts on its target; its potions are used whatever it does.
            else if (!AutoPath && MouseControl != GameScene.Game?.ControlKeyBox && user != null && !user.Dead) user.ProcessTarget(this);
            user?.ProcessPotions();
            // While a path is followed the HUD says so and offers the fly shoes in the bag.
            Client.UserModels.BullionDialog hud = GameScene.Game?.BullionBox;
            if (hud != null)
            {
                hud.AutoPathLabel.Visible = hud.XFShoesButton.Visible = AutoPath;
                if (AutoPath) hud.XFShoesButton.Label.Text = $"x{GameScene.Game.InventoryBox.Grid.Grid.Where(c => c.Item?.Info != null && c.Item.Info.ItemName.StartsWith("小飞鞋")).Sum(c => c.Item.Count)}";
            }
            foreach (MapObject ob in Objects.ToArray())
            {
                ob.Draw();
                ob.DrawHealth();
                ob.DrawName();
            }
        }

        // A new map starts with no targets chosen.
        protected override void Awake()
        {
            base.Awake();
            MapObject.MouseObject = MapObject.MagicObject = MapObject.TargetObject = null;
        }
    }
}
