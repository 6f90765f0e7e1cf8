// The map view: objects on the current map, mouse/joystick state and automatic path walking.
using System.Collections.Generic;
using Client.Controls;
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

        public void Process()
        {
            Animation++;
            foreach (MapObject ob in Objects.ToArray())
            {
                ob.Draw();
                ob.DrawHealth();
                ob.DrawName();
            }
        }
    }
}
