/*
 * Holds one avatar animation choice, either a preset animation or a custom animation named by a
 * string, along with whether it loops; bIsPreset says which of the two sets of fields is
 * meaningful. The custom constructor resolves the name through GLOBALOBJECTS.SharedAnimations
 * once, at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;


namespace Plank
{
    // Either a preset avatar animation or a named custom animation.
    public class GenericAnimation
    {
        bool _bIsPreset;

        AvatarAnimationPreset _PresetAnimation;
        bool _bLooping;

        string _szCustomAnimation;
        FullAnimation _CustomAnimation;

        public GenericAnimation(AvatarAnimationPreset preset, bool bLooping)
        {
            _bIsPreset = true;

            _PresetAnimation = preset;
            _bLooping = bLooping;

            _szCustomAnimation = "";
            _CustomAnimation = null;
        }

        public GenericAnimation(string szCustom, bool bLooping)
        {
            _bIsPreset = false;

            _szCustomAnimation = szCustom;
            _bLooping = bLooping;
            
            // Fields for the unused kind get fixed placeholders: a custom animation stores
            // NumberOfPresetAnimations as its preset, and a preset stores an empty name and a null
            // custom animation.
            _PresetAnimation = AvatarAnimationPreset.NumberOfPresetAnimations;

            _CustomAnimation = GLOBALOBJECTS.SharedAnimations.GetFullAnimation(_szCustomAnimation);
        }

        public GenericAnimation(GenericAnimation g)
        {
            _bIsPreset = g._bIsPreset;

            _szCustomAnimation = g._szCustomAnimation;
            _CustomAnimation = g._CustomAnimation;

            _bLooping = g._bLooping;

            _PresetAnimation = g._PresetAnimation;
        }

        public bool bIsPreset { get { return _bIsPreset; } }

        public AvatarAnimationPreset PresetAnimation { get { return _PresetAnimation; } }
        public string szCustomAnimation { get { return _szCustomAnimation; } }

        public FullAnimation CustomAnimation { get { return _CustomAnimation; } }
        public bool bLooping { get { return _bLooping; } }
    }
}
