// The fields of MonsterObject (its other parts are MonsterObject.cs and MonsterObject.Remove.cs).
using Client.Envir;
using Library;
using Library.SystemModels;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Models
{
    public sealed partial class MonsterObject : MapObject
    {
        public MonsterImage Image;
        public MonsterInfo MonsterInfo;
        public bool Extra, Skeleton, CheckEffect;
        public MapObject CompanionObject;
        public Transform MonsterTrans;
        public RawImage BodyRawImage1, BodyRawImage2, BodyRawImage3, BodyBlendRawImage, CheckRawImage;
        public RawImage HealthRawImage1, HealthRawImage2, ShadowRawImage1, ShadowRawImage2, ShadowRawImage3;
        private bool isAddClick;
        private MirLibrary library;
        private ClientObjectData data;
        private float percent;
        private Vector2Int size;
        private int y;

        /// <summary>
        /// Setting Race here puts every monster in searches that filter map objects by
        /// ObjectType.Monster, such as the nearest-target search in UserObject.ProcessTarget under
        /// auto-attack.
        /// </summary>
        public MonsterObject()
        {
            Race = ObjectType.Monster;
        }
    }
}
