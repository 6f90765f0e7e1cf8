// Stands in for the client's scene base: a control the size of the game screen, processed each game loop while active.
using Client.Envir;
using UnityEngine;

namespace Client.Controls
{
    public class DXScene : DXControl
    {
        public DXScene()
        {
        }

        public DXScene(Vector2Int size)
        {
        }

        protected override void Awake()
        {
            base.Awake();
            Size = Config.GameSize;
        }
    }
}
