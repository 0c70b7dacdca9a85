/*
 * Two small value types that pair an AnimationBodyPartID with data: one with the avatar bones that
 * act as roots for that body part, the other with an AnimationTrack. Both store only what their
 * constructors receive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using Microsoft.Xna.Framework.Net;
namespace Plank
{
    struct IDToBonesMapping
    {
        public AnimationBodyPartID ID;
        public AvatarBone[] RootAvatarBones;
        public IDToBonesMapping(AnimationBodyPartID p_ID, AvatarBone[] p_RootAvatarBones)
        {
            ID = p_ID;
            RootAvatarBones = p_RootAvatarBones;
            return;
        }
    }
    struct IDAndTrack
    {
        public AnimationBodyPartID ID;
        public AnimationTrack Track;
        public IDAndTrack(AnimationBodyPartID p_ID, AnimationTrack p_Track)
        {
            ID = p_ID;
            Track = p_Track;
            return;
        }
    }

}
