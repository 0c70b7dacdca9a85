/*
 * Declares the contracts for load-progress reporting and for sounds, split into per-sound controls
 * in IPlayableSound and global volume, pause, handle and existence state in IPlayableSoundManaged.
 * It also declares a delegate that maps a screen's transition state, graphic type, transition
 * position and item index to a Vector2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Plank
{
    public interface ILoadProgressCurrentItem
    {
        float PercentageOfCurrentItem { get; set; }
        float CurrentItemCompleted(int iCompleted, int iTotal);
    }

    public interface IPlayableSound
    {
        void Play();
        void Stop();
        void StopAndDelete();
        SoundState State { get; }
        float Pan { get; set; }
        float Pitch { get; set; }
        float VolumeLocal { get; set; }
        bool PauseLocal { get; set; }
        bool IsLooped { get; set; }
    }

    public interface IPlayableSoundManaged
    {
        float VolumeGlobal { get; set; }
        bool PauseGlobal { get; set; }
        /// <summary>
        /// MusicIsMuted has only a setter, so its value cannot be read back through this interface.
        /// </summary>
        bool MusicIsMuted { set; }
        int Handle { get; }
        bool IsActive { get; }
        void Update();
        PlayableSoundExistence StateExistence { get; }
        SoundState State { get; }
    }

    public delegate Vector2 TransitionFunction(ScreenState screenState, MenuGraphicType type,
        float fTransitionPosition, int iItem, int iNumItems);
}
