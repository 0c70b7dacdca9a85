/*
 * Keeps a named list of sounds, each with an integer weight, and leaves the choice of which entry
 * plays next to a SoundGroupTracker built for the group's play type. Every Add and every
 * SetPlayType builds a new tracker and drops whatever selection state the old one held, so draws
 * made before a later Add do not carry over. GetNextFriendlyName turns the tracker's index back
 * into a sound name.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Plank
{
    /// <summary>
    /// A struct, so an entry read from the list is a copy; changing that copy does not change the
    /// stored entry.
    /// </summary>
    public struct NameAndWeight
    {
        public string szSoundName;
        public int iWeight;

        public NameAndWeight(string p_szSoundName, int p_iWeight)
        {
            szSoundName = p_szSoundName;
            iWeight = p_iWeight;
        }
    }

    /// <summary>
    /// A list of sound names that are considered to be a group, like "Heavy Foot Steps" or "Bypassing Wind"
    /// </summary>
    public class SoundGroup
    {
        public const SoundGroupPlayType DefaultPlayType = SoundGroupPlayType.Shuffle;

        private string m_szGroupName;
        private List<NameAndWeight> m_SoundNamesAndWeights;
        private SoundGroupTracker m_Tracker;
        private SoundGroupPlayType m_PlayType;
        private float m_fDefaultVolume = GLOBALSETTINGS.fDefaultVolumeSound;

        public float DefaultVolume
        {
            get { return m_fDefaultVolume; }
            set { m_fDefaultVolume = value; }
        }

        public SoundGroup(string szGroupName, SoundGroupPlayType playType)
        {
            m_szGroupName = szGroupName;
            m_SoundNamesAndWeights = new List<NameAndWeight>();
            m_PlayType = playType;
        }

        /// <summary>
        /// Groups built without a play type use Shuffle.
        /// </summary>
        public SoundGroup(string szGroupName)
            : this(szGroupName, DefaultPlayType)
        {
        }

        public void Add(string szFriendlyName)
        {
            // Entries added without a weight get 100.
            NameAndWeight nw = new NameAndWeight(szFriendlyName, 100);
            m_SoundNamesAndWeights.Add(nw);
            InitializeTracker();
        }

        public void Add(string szFriendlyName, int iWeight)
        {
            NameAndWeight nw = new NameAndWeight(szFriendlyName, iWeight);
            m_SoundNamesAndWeights.Add(nw);
            InitializeTracker();
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public void VerifyDoesntExist(string szFriendlyName)
        {
            foreach (NameAndWeight nw in m_SoundNamesAndWeights)
            {
            }
        }

        void InitializeTracker()
        {
            // Need to reinitialize, or they'll get the wrong counts.
            m_Tracker = new SoundGroupTracker(this, m_PlayType);
        }

        public void SetPlayType(SoundGroupPlayType playType)
        {
           m_PlayType = playType;

            // Initializes it, in case they decided it shouldn't be shuffle.
            InitializeTracker();
        }

        public string GetNextFriendlyName()
        {
            // The tracker's index is used directly on the list; on an empty group, any index makes
            // the list indexer throw ArgumentOutOfRangeException.
            return m_SoundNamesAndWeights[m_Tracker.GetNext()].szSoundName;
        }

        public string Name { get { return m_szGroupName; } }
        /// <summary>
        /// Returns the live list; entries added or removed through it bypass InitializeTracker, so
        /// the tracker is not rebuilt.
        /// </summary>
        public List<NameAndWeight> SoundNamesAndWeights { get { return m_SoundNamesAndWeights; } }
        public int Count { get { return m_SoundNamesAndWeights.Count; } }
    }
}
