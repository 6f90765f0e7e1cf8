// An NPC on the map: its name and place come from its entry in the game data; its name shows as the settings say.
using Client.Envir;
using Library;
using Library.SystemModels;

namespace Client.Models
{
    public sealed class NPCObject : MapObject
    {
        public NPCInfo NPCInfo;

        public NPCObject()
        {
            Race = ObjectType.NPC;
        }

        public override void SetAnimation(ObjectAction action)
        {
        }

        public override void NameChanged()
        {
            if (NameLabel != null) NameLabel.Text = Config.NPCName ? Name : string.Empty;
        }
    }
}
