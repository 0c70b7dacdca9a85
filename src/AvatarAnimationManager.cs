/*
 * Blends custom avatar animation clips into one list of bone matrices per frame, using separate
 * tracks for the root, arms, legs and head. StartAnimation maps a body-part ID to its track. It
 * also finds the bone indices under that part's root bones by walking the renderer's parent-bone
 * table, then hands the clip to the track. Update must then run each frame: it advances every
 * track and blends each animating track's transforms over a base list (the caller's, or shared
 * identity matrices). CurrentBoneTransforms exposes the result. The identity list and the renderer
 * that supplies the bone hierarchy are static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;


namespace Plank
{
    /// <summary>
    /// Each instance owns its own four tracks and its own blended result, while the bone tables
    /// below are static and shared.
    /// </summary>
    class AvatarAnimationManager
    {
        // IDs and Tracks; order in array specifies priority if tracks are both influencing the same bone
        private IDAndTrack[] m_IDsAndTracks = new IDAndTrack[]
        {
            new IDAndTrack(AnimationBodyPartID.Root, new AnimationTrack(GLOBALSETTINGS.fCrossFadeMS)),
            new IDAndTrack(AnimationBodyPartID.Arms, new AnimationTrack(GLOBALSETTINGS.fCrossFadeMS)),
            new IDAndTrack(AnimationBodyPartID.Legs, new AnimationTrack(GLOBALSETTINGS.fCrossFadeMS)),
            new IDAndTrack(AnimationBodyPartID.Head, new AnimationTrack(GLOBALSETTINGS.fCrossFadeMS)),
        };
        /// <summary>
        /// Filled once by InitSingletons with iAssumedBones (71) identity matrices and shared by
        /// every instance; Update uses it when the caller passes no base bones, so bones no track
        /// touches stay at identity.
        /// </summary>
        private static List<Matrix> m_IdentityBones; // quickly initialized to identity
        /// <summary>
        /// Built from a random avatar description and used here only for its ParentBones table,
        /// which FindInfluencedBones walks; nothing in this class draws it.
        /// </summary>
        private static AvatarRenderer m_AvatarRenderer;
        /// <summary>
        /// Null until the first Update, which replaces it with a newly blended list on every call.
        /// </summary>
        private FullBoneList m_CurrentBoneTransforms;
        /// <summary>
        /// Starts true, is cleared by StartAnimation and is recomputed by every Update from whether
        /// any track is still animating.
        /// </summary>
        private bool m_bAllTracksAreEmpty = true;

        public AvatarAnimationManager()
        {
            // Runs for every instance, but each shared static is built only while it is still
            // null, so later instances reuse the first ones.
            InitSingletons();
        }

        private static void InitSingletons()
        {
            if (m_IdentityBones == null)
            {
                //create list of identity matrices
                m_IdentityBones = new List<Matrix>(GLOBALSETTINGS.iAssumedBones);
                for (int i = 0; i < GLOBALSETTINGS.iAssumedBones; ++i)
                {
                    m_IdentityBones.Add(Matrix.Identity);
                }
            }
            if (m_AvatarRenderer == null)
            {
                //(easiest way to get AvatarRenderer static only stuff)
                m_AvatarRenderer = new AvatarRenderer(AvatarDescription.CreateRandom());
            }
            
        }

        // relationship between IDs of sections of the body, and the root(s) of the hierarchy within AvatarBone
        private static AvatarBone[] m_RootAvatarBonesRoot = new AvatarBone[] { AvatarBone.Root };
        private static AvatarBone[] m_RootAvatarBonesArms = new AvatarBone[] { AvatarBone.CollarLeft, AvatarBone.CollarRight };
        private static AvatarBone[] m_RootAvatarBonesLegs = new AvatarBone[] { AvatarBone.HipLeft, AvatarBone.HipRight };
        private static AvatarBone[] m_RootAvatarBonesHead = new AvatarBone[] { AvatarBone.Neck };
        /// <summary>
        /// Static initializers run in textual order, so the four root arrays above must stay
        /// declared before this mapping; moved below it, the mapping would capture null arrays.
        /// </summary>
        private static IDToBonesMapping[] m_IDToBonesMapping = new IDToBonesMapping[] { new IDToBonesMapping(AnimationBodyPartID.Root, m_RootAvatarBonesRoot),
                                                                                 new IDToBonesMapping(AnimationBodyPartID.Arms, m_RootAvatarBonesArms),
                                                                                 new IDToBonesMapping(AnimationBodyPartID.Legs, m_RootAvatarBonesLegs),
                                                                                 new IDToBonesMapping(AnimationBodyPartID.Head, m_RootAvatarBonesHead)};

        // based off of avatarBone, find the influenced bone list
        // exploits fact that ParentBones stores in consecutive order
        private List<int> FindInfluencedBones(AvatarBone avatarBone)
        {
            // Collects the subtree under avatarBone in one forward scan: a later bone is added
            // when its parent is already in the list, which relies on every bone's parent having a
            // lower index. For Neck the list starts as [Neck], then any later bone whose parent is
            // Neck joins, then that bone's children; bones before the root index and sibling
            // branches never join.
            List<int> bones = new List<int>();
            bones.Add((int)avatarBone);
            for (int i = ((int)bones[0])+1; i < AvatarAnimationManager.m_AvatarRenderer.ParentBones.Count; ++i)
            {
                if (bones.Contains(AvatarAnimationManager.m_AvatarRenderer.ParentBones[i]))
                {
                    bones.Add(i);
                }
            }
            return bones;
        }

        // returns the avatarBone(s) that are the root of the given BodyPart's list of influenced bones
        private static AvatarBone[] GetBoneRootsFromBodyPart(AnimationBodyPartID ID)
        {
            foreach (IDToBonesMapping mapping in m_IDToBonesMapping)
            {
                if (mapping.ID == ID)
                {
                    return mapping.RootAvatarBones;
                }
            }
            // An ID with no entry in the mapping table yields null.
            return null;
        }

        // returns the bone list from the given BodyPartID (e.g. head -> [neck, head])
        // precondition : BodyPartID must understood in GetBoneRootsFromBodyPart, not checked
        private List<int> GetBoneListFromBodyPartID(AnimationBodyPartID ID)
        {
            List<int> boneList = new List<int>(GLOBALSETTINGS.iAssumedBones);
            AvatarBone[] boneRoots = GetBoneRootsFromBodyPart(ID);
            foreach (AvatarBone boneRoot in boneRoots)
            {
                List<int> influencedBones = FindInfluencedBones(boneRoot);
                // Union drops duplicates and keeps first-seen order, so the arms list is the left
                // collar's subtree followed by the right collar's; the list is rebuilt on every
                // call, including once per animating track in each Update.
                boneList = boneList.Union(influencedBones).ToList();
            }
            return boneList;
        }

        // returns the track from the given BodyPartID  (head -> head track)
        // precondition : BodyPartID must understood in GetBoneRootsFromBodyPart, not checked
        private AnimationTrack TrackFromID(AnimationBodyPartID bodyPartID)
        {
            foreach (IDAndTrack IDTrackPair in m_IDsAndTracks)
            {
                if (IDTrackPair.ID == bodyPartID)
                {
                    return IDTrackPair.Track;
                }
            }
            // Null when no track carries this ID.
            return null;
        }

        public void StartAnimation(CustomAvatarAnimation.CustomAvatarAnimationData cad, AnimationBodyPartID BodyPartID, bool bLooping, bool bQueue)
        {
            AnimationTrack track = TrackFromID(BodyPartID);  
            List<int> boneList = GetBoneListFromBodyPartID(BodyPartID);
            // Looping clips keep these defaults, 0 ms in and 200 ms out.
            float fadeInMS = GLOBALSETTINGS.fDefaultFadeInMS;
            float fadeOutMS = GLOBALSETTINGS.fDefaultFadeOutMS;
            if (bLooping == false)
            {
                #region Shorten longer fade for short clips
                // A one-shot clip shorter than two default fade-outs (400 ms) gets a quarter of
                // its length for each fade, so both fades together cover half the clip; a 300 ms
                // clip gets 75 ms in and 75 ms out, which also replaces the zero default fade-in.
                if (GLOBALSETTINGS.fDefaultFadeOutMS * 2 > cad.Length.TotalMilliseconds)
                {
                    fadeInMS = fadeOutMS = (float)cad.Length.TotalMilliseconds / 4;
                }
                #endregion
            }
            track.StartAnimation(cad, boneList, fadeInMS, fadeOutMS, bLooping, bQueue);
            // Set at once so AllTracksAreEmpty reads false even before the next Update recomputes
            // it.
            m_bAllTracksAreEmpty = false;
        }

        /// <summary>
        /// Returns the blend built by the most recent Update, or null if Update has not run yet.
        /// </summary>
        public FullBoneList CurrentBoneTransforms
        {
            get
            {
                return m_CurrentBoneTransforms;
            }
        }

        //return a bone transform for use in drawing, given a baseline of bone transforms to start from (or use identity if null provided)
        public void Update(TimeSpan tsVirtualElapsedTime, List<Matrix> p_BaseBones)
        {
            List<Matrix> baseBones = (p_BaseBones == null) ? m_IdentityBones : p_BaseBones; //start result with identity if useless

            m_CurrentBoneTransforms = new FullBoneList((IList<Matrix>)baseBones);

            #region Update all Tracks
            // All tracks advance before any is blended, so every fade value and transform read
            // below belongs to the same elapsed time.
            foreach (IDAndTrack IDTrackPair in m_IDsAndTracks)
            {
                IDTrackPair.Track.Update(tsVirtualElapsedTime);
            }
            #endregion

            #region Blend Bone Transforms
            m_bAllTracksAreEmpty = true;
            // Later entries of m_IDsAndTracks are blended over the result of earlier ones; each
            // blend touches only that track's body-part bones and is weighted by the track's fade
            // value.
            foreach (IDAndTrack IDTrackPair in m_IDsAndTracks)
	        {
                if (IDTrackPair.Track.IsAnimating)
                {
                    FullBoneList tempBoneLoad;
                    float fadeValue;
                    IDTrackPair.Track.GetBoneTransformsAndFadeValue(out tempBoneLoad, out fadeValue);
                    m_CurrentBoneTransforms = FullBoneList.AnimationBlend(m_CurrentBoneTransforms, tempBoneLoad,
                                                                     GetBoneListFromBodyPartID(IDTrackPair.ID), fadeValue);
                    m_bAllTracksAreEmpty = false;
                }
            }
            #endregion
        }




        /// <summary>
        /// Calls to this method are removed at compile time unless the DEBUGTEXT symbol is defined.
        /// </summary>
        [System.Diagnostics.ConditionalAttribute("DEBUGTEXT")]
        public void Draw(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Calls are compiled away unless the DEBUG symbol is defined.
        /// </summary>
        [System.Diagnostics.ConditionalAttribute("DEBUG")]
        private static void WriteLine(int iLogLevel, string sz)
        {
        }


        /// <summary>
        /// Reflects the last Update, or false after a StartAnimation made since then.
        /// </summary>
        public bool AllTracksAreEmpty
        {
            get { return m_bAllTracksAreEmpty; }
        }


    }
}
