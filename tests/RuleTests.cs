/*
 * Checks the game rules that need no graphics device: keyframe playback, crossfading between
 * queued animations, an avatar's return to idle, an angle helper, weighted load progress, the XML
 * scene and licence readers, slide show navigation and timing, trial mode change reporting, and
 * test settings with their executor. Each test builds its object directly and drives it with
 * explicit time spans, indices or argument strings. Where no public member shows the result,
 * Peek.Field reads a private field by name. Tests that change shared state, the trial flag or a
 * file beside the test binary, put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using CustomAvatarAnimation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Plank.Tests
{
    /// <summary>
    /// The rules the game rests on, in the parts that need no graphics device.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds one keyframe per bone per frame at 0, 500 and 1000 ms. Bone 0's translation Y
        /// equals the frame index (0, 1, 2), so a test can tell which frame a player shows from
        /// that single number.
        /// </summary>
        static List<AvatarKeyFrame> ThreeFrames()
        {
            // Bone 0 rises one unit a frame, half a second apart; the other bones stay put.
            List<AvatarKeyFrame> keyframes = new List<AvatarKeyFrame>();
            for (int iFrame = 0; iFrame < 3; iFrame++)
            {
                for (int iBone = 0; iBone < GLOBALSETTINGS.iAssumedBones; iBone++)
                {
                    keyframes.Add(new AvatarKeyFrame
                    {
                        Bone = iBone,
                        Time = TimeSpan.FromMilliseconds(500 * iFrame),
                        Transform = iBone == 0 ? Matrix.CreateTranslation(0, iFrame, 0) : Matrix.Identity,
                    });
                }
            }
            return keyframes;
        }

        [Fact]
        public void AnimationPlayerStepsThroughKeyframesLoopsAndEnds()
        {
            // The 1.5 s length runs 500 ms past the last keyframe at 1000 ms, so looping wraps at
            // 1500 ms and not at the last keyframe.
            CustomAvatarAnimationPlayer player = new CustomAvatarAnimationPlayer("Test", TimeSpan.FromSeconds(1.5), ThreeFrames(), null);
            Assert.Equal(GLOBALSETTINGS.iAssumedBones, player.BoneTransforms.Count);
            Assert.Equal(0, player.BoneTransforms[0].Translation.Y);

            // 600 ms lies between the keyframes at 500 and 1000 ms, and Y must read exactly 1, so
            // the player holds the latest keyframe reached instead of blending toward the next.
            player.Update(TimeSpan.FromMilliseconds(600), true);
            Assert.Equal(1, player.BoneTransforms[0].Translation.Y);
            // 600 + 500 = 1100 ms, past the keyframe at 1000 ms, so Y becomes 2.
            player.Update(TimeSpan.FromMilliseconds(500), true);
            Assert.Equal(2, player.BoneTransforms[0].Translation.Y);

            // Looping wraps past the end to the start again.
            player.Update(TimeSpan.FromMilliseconds(500), true);
            // 1100 + 500 = 1600 ms, which wraps by the 1500 ms length to 100 ms; that is before
            // the 500 ms keyframe, so Y is back to frame 0's value.
            Assert.Equal(TimeSpan.FromMilliseconds(100), player.CurrentPosition);
            Assert.Equal(0, player.BoneTransforms[0].Translation.Y);
            Assert.False(player.AnimationEnded);

            // Without looping it stops at the end and says so.
            player.Update(TimeSpan.FromSeconds(5), false);
            // 100 ms plus 5 s overshoots the end; without looping the position clamps to Length,
            // the last keyframe (Y = 2) stays applied and AnimationEnded becomes true.
            Assert.Equal(player.Length, player.CurrentPosition);
            Assert.Equal(2, player.BoneTransforms[0].Translation.Y);
            Assert.True(player.AnimationEnded);
        }

        [Fact]
        public void AQueuedAnimationCrossfadesBeforeTheCurrentOneEndsAndHandsOverWithoutNaN()
        {
            CustomAvatarAnimationData first = new CustomAvatarAnimationData("First", TimeSpan.FromSeconds(1.5), ThreeFrames(), null);
            CustomAvatarAnimationData second = new CustomAvatarAnimationData("Second", TimeSpan.FromSeconds(1.5), ThreeFrames(), null);
            // Gives each case a fresh track holding the same queue. The two StartAnimation calls
            // differ only in their last argument, and the test relies on true putting Second
            // behind the running First.
            Func<AnimationTrack> secondQueuedBehindFirst = () =>
            {
                AnimationTrack queued = new AnimationTrack(500);
                queued.StartAnimation(first, null, 0, 0, false, false);
                queued.StartAnimation(second, null, 0, 0, false, true);
                return queued;
            };

            // The next animation fades in over the default crossfade's time at the end.
            AnimationTrack track = secondQueuedBehindFirst();
            // At 1100 ms First has 400 ms left of its 1.5 s, which falls inside the crossfade
            // window at its end, so the private m_State reads CrossFading.
            track.Update(TimeSpan.FromMilliseconds(1100));
            Assert.Equal(AnimationTrackState.CrossFading, Peek.Field<AnimationTrackState>(track, "m_State"));

            // A step past the end leaves no time to fade: the next one takes over at once.
            AnimationTrack late = secondQueuedBehindFirst();
            // A 2 s step overshoots First's 1.5 s length in one update, leaving no time for a
            // fade.
            late.Update(TimeSpan.FromSeconds(2));
            FullBoneList bones;
            float fFade;
            late.GetBoneTransformsAndFadeValue(out bones, out fFade);
            // Second's frame 0 must show Y = 0. A NaN from the handover would fail here, since NaN
            // equals no number.
            Assert.Equal(0f, bones.MatrixList[0].Translation.Y);
        }

        [Fact]
        public void AnAvatarGoesBackToItsIdleStandAndOnlyACustomAnimationJumps()
        {
            AvatarFrame avatar = new AvatarFrame(AvatarDescription.CreateRandom());
            avatar.JumpToRandomAnimationTime();
            // The idle animation is captured after the jump, so the later Assert.Same compares
            // against the object the avatar should return to.
            AvatarAnimation idle = Peek.Field<AvatarAnimation>(avatar, "PresetAnimation");

            // Stand3 with false replaces PresetAnimation with another object. After a 5 s update
            // the avatar must restore the captured idle instance itself, as Assert.Same checks
            // reference identity and not just an equal value.
            avatar.StartPresetAnimation(AvatarAnimationPreset.Stand3, false);
            Assert.NotSame(idle, Peek.Field<AvatarAnimation>(avatar, "PresetAnimation"));
            avatar.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(5)));
            Assert.Same(idle, Peek.Field<AvatarAnimation>(avatar, "PresetAnimation"));
        }

        [Fact]
        public void TheAngleAboveAPointIsZeroForThePointItself()
        {
            // A point straight along +X from the origin gives π/2, compared to five decimal
            // places.
            Assert.Equal(MathHelper.PiOver2, HELPMATH.ThetaBetweenTwoPoints(Vector3.Zero, Vector3.UnitX), 5);
            // Identical points, where the direction between them has zero length, must give
            // exactly 0f.
            Assert.Equal(0f, HELPMATH.ThetaBetweenTwoPoints(Vector3.One, Vector3.One));
        }

        [Fact]
        public void LoadProgressCountsFinishedItemsWholeAndTheCurrentOneInPart()
        {
            // The seven weights sum to 100 (3+3+55+1+1+1+36), so TotalPercentage reads directly as
            // a percentage; items are counted from 0, making item 2 the one weighted 55.
            LoadProgressManager progress = new LoadProgressManager(3f, 3f, 55f, 1f, 1f, 1f, 36f);
            Assert.Equal(0f, progress.TotalPercentage);

            progress.CurrentItem = 2;
            // 16 of 32 is half of item 2's 55, so the total is items 0 and 1 whole plus 27.5: 3 +
            // 3 + 27.5 = 33.5.
            progress.CurrentItemCompleted(16, 32);
            Assert.Equal(3f + 3f + 27.5f, progress.TotalPercentage);

            // Moving on starts the next item at nothing done.
            progress.CurrentItem = 3;
            // Moving to item 3 counts items 0 to 2 as whole, so 3 + 3 + 55 = 61; the half recorded
            // for item 2 no longer matters once the index passes it.
            Assert.Equal(61f, progress.TotalPercentage);
        }

        [Fact]
        public void SceneReaderTakesOptionalPartsAsMissingAndDefaults()
        {
            SceneDescriptor full = new SceneDescriptor(XElement.Parse(
                "<SCENE trial='no'><BACKGROUND>Pier</BACKGROUND><FOREGROUND>Rail</FOREGROUND><MUTEMUSIC>yes</MUTEMUSIC>"
                + "<AUDIO><NAME>Wind</NAME><LOOPING>true</LOOPING><AUDIOMINDELAY>10</AUDIOMINDELAY></AUDIO>"
                + "<LIGHTCOLORAMBIENT><R>0.1</R><G>0.2</G><B>0.3</B></LIGHTCOLORAMBIENT></SCENE>"));
            Assert.True(full.bAvailInTrial);
            Assert.True(full.bMuteMusic);
            Assert.Equal("Rail", full.szFG);
            // The R, G and B children of LIGHTCOLORAMBIENT become the X, Y and Z of the ambient
            // light vector.
            Assert.Equal(new Vector3(0.1f, 0.2f, 0.3f), full.vcAmbLight);
            AudioDescriptor audio = Assert.Single(full.AudioDescriptors);
            Assert.True(audio.bLooping);
            Assert.Equal(10, audio.iAudioMinDelay);
            // AUDIOMAXDELAY is absent, so it takes the UNSPECIFIED marker; a missing VOLUME gives
            // 0.5.
            Assert.Equal(AudioDescriptor.UNSPECIFIED, audio.iAudioMaxDelay);
            Assert.Equal(0.5f, audio.fVolume);

            // An empty SCENE element leaves strings null and lists empty. FOV becomes NaN and the
            // avatar position zero.
            SceneDescriptor bare = new SceneDescriptor(XElement.Parse("<SCENE/>"));
            Assert.False(bare.bAvailInTrial);
            Assert.Null(bare.szBG);
            Assert.Null(bare.szFG);
            Assert.Empty(bare.AudioDescriptors);
            // NaN is tested with float.IsNaN because NaN never equals itself, so Assert.Equal
            // could not match it.
            Assert.True(float.IsNaN(bare.fFOV));
            Assert.Equal(Vector3.Zero, bare.vAvatarPosition);

            // A credit line without JUST takes the reader's alternate.
            Assert.Equal(eAlignHoriz.Left, HELPXML.GetEnum(XElement.Parse("<CL/>"), "JUST", true, eAlignHoriz.Left));

            // A delay that is not a number raises FormatException instead of taking a default.
            Assert.Throws<FormatException>(() => new AudioDescriptor(XElement.Parse("<AUDIO><NAME>x</NAME><AUDIOMINDELAY>soon</AUDIOMINDELAY></AUDIO>")));
            // An ANGLE that gives only X raises ArgumentNullException, so a partial vector is
            // rejected and not filled with zeros.
            Assert.Throws<ArgumentNullException>(() => new SceneDescriptor(XElement.Parse("<SCENE><ANGLE><X>1</X></ANGLE></SCENE>")));
        }

        [Fact]
        public void LicenceReadersFillMissingOptionalTextWithEmpty()
        {
            // A missing URL or licence text becomes an empty string, but a missing title stays
            // null, so callers have to handle both kinds of absence.
            LicenseDescriptor licence = new LicenseDescriptor(XElement.Parse("<Row><Author>A</Author><Asset_Name>Pier</Asset_Name></Row>"));
            Assert.Equal("", licence.szURL);
            Assert.Equal("", licence.szLicense);
            Assert.Null(licence.szTitle);

            // A sound licence row needs only its Sound; a missing Author stays null.
            SoundLicenseDescriptor sound = new SoundLicenseDescriptor(XElement.Parse("<Row><Sound>S</Sound></Row>"));
            Assert.Equal("S", sound.szSound);
            Assert.Null(sound.szAuthor);
        }

        [Fact]
        public void SlideShowStateWrapsWhenLoopingAndGoesBlackWhenNot()
        {
            // Three slides, indices 0 to 2.
            SlideShowState state = new SlideShowState(3);
            state.Looping = true;
            state.Start(0);
            // With looping on, GoPrev from 0 wraps to the last slide, 2, and GoNext from 2 wraps
            // back to 0.
            state.GoPrev();
            Assert.Equal(2, state.CurrentSlide);
            state.GoNext();
            Assert.Equal(0, state.CurrentSlide);

            state.Looping = false;
            // With looping off, GoPrev from 0 gives -1, which IsDone reports as the end of the
            // show.
            state.GoPrev();
            Assert.Equal(-1, state.CurrentSlide);
            Assert.True(state.IsDone);
        }

        [Fact]
        public void AutoAdvanceMovesOnOnlyAfterTheSlideDuration()
        {
            SlideShowState state = new SlideShowState(3);
            state.Start(0);
            state.AutoAdvance = true;
            state.SlideDuration = 1000;

            // 900 ms is under the 1000 ms SlideDuration, so the show stays on slide 0.
            state.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(900)));
            Assert.Equal(0, state.CurrentSlide);
            // The reset clears the 900 ms already counted. Without it the next 900 ms would reach
            // 1800 and advance; with it the timer reaches 900 and then 900 + 200 = 1100, which
            // advances to slide 1.
            state.ResetSlideTimer();
            state.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(900)));
            Assert.Equal(0, state.CurrentSlide);
            state.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(200)));
            Assert.Equal(1, state.CurrentSlide);

            state.AutoAdvance = false;
            // With AutoAdvance off even 5 s leaves the show on slide 1.
            state.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(5)));
            Assert.Equal(1, state.CurrentSlide);
        }

        [Fact]
        public void TrialTrackerReportsAChangeOnceAndNothingOtherwise()
        {
            TrialModeTracker tracker = new TrialModeTracker();
            try
            {
                // The tracker starts in trial mode, and with nothing changed
                // CheckIfTrialModeChanged reports false.
                Assert.True(tracker.IsTrialMode);
                Assert.False(tracker.CheckIfTrialModeChanged());

                // After the flag flips, IsTrialMode still shows the old value until
                // CheckIfTrialModeChanged runs. That call returns true once and updates the value,
                // and a second call returns false.
                Guide.SetTrialModeForTest(false);
                Assert.True(tracker.IsTrialMode);
                Assert.True(tracker.CheckIfTrialModeChanged());
                Assert.False(tracker.IsTrialMode);
                Assert.False(tracker.CheckIfTrialModeChanged());
            }
            finally
            {
                // Trial mode is put back on for the tests that follow, since the flag is shared by
                // every test.
                Guide.SetTrialModeForTest(true);
            }
        }

        [Fact]
        public void CommandLineSetsTheTestSettingsAndTheRestBecomeCommands()
        {
            TESTSETTINGSMANAGER manager = new TESTSETTINGSMANAGER();
            // TimingFactor, RefRast, RefWidth, NetworkSessionType and FolderAbstraction fill
            // TESTPARAMS, and RefRast needs no value. Sleep and ScreenSelect become commands, kept
            // in their order.
            manager.ParseAndStoreCommandLineParams(new[] { "TimingFactor:2", "RefRast", "RefWidth:800", "NetworkSessionType:ranked", "FolderAbstraction:Saves", "Sleep:500", "ScreenSelect:Start" });

            TESTPARAMS settings = manager.GetTestParams();
            Assert.Equal(2.0, settings.m_fTimingFactor);
            Assert.True(settings.m_bUseRefRast);
            Assert.Equal(800, settings.m_iRefWidth);
            // The value "ranked" matches NetworkSessionType.Ranked despite the different case, and
            // the folder "Saves" is stored lower-cased.
            Assert.Equal(NetworkSessionType.Ranked, settings.m_NetworkSessionType);
            Assert.Equal("saves", settings.m_szStorageAbstractionFolder);

            // Each command keeps the text before the colon in szCommand and the text after it in
            // szParam[0].
            List<TESTCOMMANDSTRING> commands = manager.GetTestCommandList();
            Assert.Equal(2, commands.Count);
            Assert.Equal("Sleep", commands[0].szCommand);
            Assert.Equal("500", commands[0].szParam[0]);
            Assert.Equal("Start", commands[1].szParam[0]);
        }

        [Fact]
        public void ASleepCommandWaitsItsDurationAndNothingRunsPastTheLastCommand()
        {
            TESTSETTINGSMANAGER manager = new TESTSETTINGSMANAGER();
            // DoWork takes no time argument, so the 300 ms sleep is measured in real time, and the
            // test must wait with Thread.Sleep.
            manager.ParseAndStoreCommandLineParams(new[] { "Sleep:300" });
            TESTEXECUTOR executor = new TESTEXECUTOR(manager);
            executor.Start();

            executor.DoWork();
            System.Threading.Thread.Sleep(100);
            executor.DoWork();
            // About 100 ms after start the sleep is still running, so the index stays at the first
            // command.
            Assert.Equal(0, Peek.Field<int>(executor, "m_iCurrentCommand"));

            System.Threading.Thread.Sleep(250);
            executor.DoWork();
            // About 350 ms after start the 300 ms sleep is over and the index moves to 1, past the
            // only command. The final DoWork checks that a call with no commands left does not
            // throw.
            Assert.Equal(1, Peek.Field<int>(executor, "m_iCurrentCommand"));
            executor.DoWork();
        }

        [Fact]
        public void ASettingsFileTakesThePlaceOfTheCommandLine()
        {
            // The file is written beside the test binary, and only its bare name is passed on the
            // command line.
            string szFile = Path.Combine(AppContext.BaseDirectory, "planktestsettings.txt");
            File.WriteAllLines(szFile, new[] { "TimingFactor:3", "Sleep:100" });
            try
            {
                TESTSETTINGSMANAGER manager = new TESTSETTINGSMANAGER();
                // The settings file replaces the command line: its TimingFactor 3 wins over the 2
                // given here, and its Sleep:100 is the only command.
                manager.ParseAndStoreCommandLineParams(new[] { "SettingsFilename:planktestsettings.txt", "TimingFactor:2" });

                Assert.Equal(3.0, manager.GetTestParams().m_fTimingFactor);
                Assert.Equal("100", Assert.Single(manager.GetTestCommandList()).szParam[0]);
            }
            finally
            {
                // The file is deleted even when an assert fails, so it cannot feed settings into a
                // later test.
                File.Delete(szFile);
            }
        }
    }
}
