/*
 * Bundles one action for a map object: its kind, facing, tile location and any extra arguments.
 */
using Library;
using System;
using UnityEngine;

namespace Client.Models
{
    public sealed class ObjectAction
    {
        public MirAction Action;
        public MirDirection Direction;
        public Vector2Int Location;
        /// <summary>
        /// When the constructor gets no extra arguments, this is an empty array.
        /// </summary>
        public object[] Extra;

        public ObjectAction(MirAction action, MirDirection direction, Vector2Int location, params object[] extra)
        {
            Action = action;
            Direction = direction;
            Location = location;
            Extra = extra;
        }
    }
}
