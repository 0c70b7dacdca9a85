/*
 * Shows a popup crediting a photo over a darkened backdrop: the title, "photo by" and the author,
 * the license, two pieces of the source URL and three fixed disclaimer lines. The constructor lays
 * out eleven rows once, filling parallel arrays of text, text height, horizontal alignment and
 * vertical position indexed by row, so Draw only walks those arrays. A tap, a menu select or a
 * menu cancel closes the screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Plank
{
    class LicenseScreen : GameScreen
    {
		private readonly LicenseDescriptor m_LD;
		private readonly eFonts m_Font;

        private readonly string[] m_szColumn1Values;
		private readonly float[] m_fStringHeights;

        private readonly float[] m_fStringY;
        private readonly eAlignHoriz[] m_Alignments;

	    private double fTransitionOnTime = 0.2;
	    private double fTransitionOffTime = 0.2;

        private readonly INFOGLYPHS m_InfoGlyphs;

        private readonly float m_fTop = ScreenMath.TopOfSafeArea + 9;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseScreen(LicenseDescriptor p_LD, eFonts p_font)
        {
            IsPopup = true;

            // Rows by index: 0 and 1 hold the title, 2 "photo by", 3 the author, 4 the license, 5
            // a blank spacer, 6 and 7 the URL pieces, and 8 to 10 the disclaimer. iMax is the last
            // disclaimer index plus one, 11, so these index lists set every array's length.
            int[] iLongArrayIndices = new int[2] { 6, 7 };
            int iLongArrayMax = iLongArrayIndices[iLongArrayIndices.Length - 1];

            int[] iDisclaimerIndices = new int[] { 8, 9, 10 };
            int iDisclaimerMax = iDisclaimerIndices[iDisclaimerIndices.Length - 1];
            int iDisclaimerMin = iDisclaimerIndices[0];

            int iMax = iDisclaimerMax + 1;

			m_LD = p_LD;
			m_Font = p_font;

            TransitionOnTime = TimeSpan.FromSeconds(fTransitionOnTime);
            TransitionOffTime = TimeSpan.FromSeconds(fTransitionOffTime);

            m_szColumn1Values = new string[iMax];

            if(m_LD.szTitle != null)
            {
                // A title containing szLongSubstring is split across rows 0 and 1 at the first
                // szSplitPoint, which begins row 1, with the opening quote on row 0 and the
                // closing quote on row 1. Such a title must also contain szSplitPoint, or IndexOf
                // returns -1 and Substring throws.
                if(m_LD.szTitle.Contains(GLOBALSETTINGS.szLongSubstring))
                {
                    int iFirstFragmentLength = m_LD.szTitle.IndexOf(GLOBALSETTINGS.szSplitPoint,StringComparison.InvariantCulture);
                    m_szColumn1Values[0] = "\"" + m_LD.szTitle.Substring(0, iFirstFragmentLength);
                    m_szColumn1Values[1] = m_LD.szTitle.Substring(iFirstFragmentLength, m_LD.szTitle.Length - iFirstFragmentLength) + "\"";
                }

                else
                {
                    // A short title goes on row 1 with row 0 left empty, so the quoted title
                    // always sits directly above "photo by".
                    m_szColumn1Values[0] = "";
                    m_szColumn1Values[1] = "\"" + m_LD.szTitle + "\"";
                }
            }

			else
			{
                m_szColumn1Values[0] = "";
                m_szColumn1Values[1] = "";
			}

            m_szColumn1Values[2] = "photo by";
            m_szColumn1Values[3] = m_LD.szAuthor;

            // SplitURL must return at least two pieces, since rows 6 and 7 take parts[0] and
            // parts[1]; any further pieces are not shown.
            string[] parts = HELPGENERIC.SplitURL(m_LD.szURL);

            for (int i = 0; i < iLongArrayIndices.Length; ++i)
            {
                m_szColumn1Values[iLongArrayIndices[i]] = parts[i];
            }

            m_szColumn1Values[4] = m_LD.szLicense;

            for (int i = 0; i < iDisclaimerIndices.Length; ++i)
            {
                m_szColumn1Values[iDisclaimerIndices[i]] = GLOBALSETTINGS.szMainDisclaimer[i];
            }

            m_szColumn1Values[5] = "";

			// calc heights
			{
                m_fStringHeights = new float[iMax];

				m_fStringHeights[0] = GLOBALSETTINGS.fTitleHeight;
                m_fStringHeights[1] = GLOBALSETTINGS.fTitleHeight;
                m_fStringHeights[2] = GLOBALSETTINGS.fAuthorHeight;

			    m_fStringHeights[3] = GLOBALSETTINGS.fAuthorHeight;
                for (int i = 0; i < iLongArrayIndices.Length; ++i)
                {
                    m_fStringHeights[iLongArrayIndices[i]] = GLOBALSETTINGS.fURLHeight;
                }

                m_fStringHeights[4] = GLOBALSETTINGS.fLicenseHeight;
                m_fStringHeights[5] = GLOBALSETTINGS.fSpacingHeight;
                for (int i = 0; i < iDisclaimerIndices.Length; ++i)
                {
                    m_fStringHeights[iDisclaimerIndices[i]] = GLOBALSETTINGS.fDisclaimerHeight;
                }
            }

            m_Alignments = new eAlignHoriz[iMax];

            m_Alignments[0] = eAlignHoriz.Center;
            m_Alignments[1] = eAlignHoriz.Center;
            m_Alignments[2] = eAlignHoriz.Center;
            m_Alignments[3] = eAlignHoriz.Center;
            for (int i = 0; i < iLongArrayIndices.Length; ++i)
            {
                m_Alignments[iLongArrayIndices[i]] = eAlignHoriz.Center;
            }

            m_Alignments[4] = eAlignHoriz.Center;
            for (int i = 0; i < iDisclaimerIndices.Length; ++i)
            {
                m_Alignments[iDisclaimerIndices[i]] = eAlignHoriz.Left;
            }

            m_fStringY = new float[iMax];

			{
                // The top block stacks rows 0 to 7 downward, and each row's Y is the center used
                // by eAlignVert.Center in Draw; rows advance by their own height plus 0.5. With
                // m_fTop T and title height h, row 0 sits at T - h/2 and row 1 at T + h/2 + 0.5.
                float fY = m_fTop + m_fStringHeights[0] * .5f - m_fStringHeights[0];
                for (int i = 0; i <= iLongArrayMax; ++i)
                {
                    m_fStringY[i] = fY;
                    fY += (m_fStringHeights[i] + .5f);
                }
			}

            {
                // The disclaimer block is built upward from the bottom: row 10 is centered half
                // its height plus 9 above BottomOfSafeArea, and rows 9 and 8 each sit one row
                // height higher, with no extra gap.
                float fY = ScreenMath.BottomOfSafeArea - m_fStringHeights[iDisclaimerMax] * .5f - 9;
                for (int i = iDisclaimerMax; i >= iDisclaimerMin; --i)
                {
                    m_fStringY[i] = fY;
                    fY -= m_fStringHeights[i];
                }
            }

            EnabledGestures = GestureType.Tap;

            // set up InfoGlyphs
            {
                m_InfoGlyphs = new INFOGLYPHS(GLOBALSETTINGS.DefaultIGLowerRight);

                m_InfoGlyphs.Add(SharedGraphics.m_texButtonB, "Back");
            }
        }

        /////response to user input
        public override void HandleInput(InputState input)
        {
            // Handle Gestures
            foreach (GestureSample gestureSample in input.Gestures)
            {
                // Tapping exits screen
                if (gestureSample.GestureType == GestureType.Tap)
                {
                    // Returning right after exiting keeps the select or cancel checks below from
                    // calling ExitScreen a second time in the same pass.
                    this.ExitScreen(); 
                    return;
                }                

            }

            // Check for other controllers
            PlayerIndex playerIndex;

            ////For input tests we pass in our ControllingPlayer, which may
            ////either be null (to accept input from any player) or a specific index.
            if (HELPMENUMAPPING.IsMenuSelect(input, null, null, ControllingPlayer, out playerIndex))
            {
                this.ExitScreen();
            }
            else if (HELPMENUMAPPING.IsMenuCancel(input, null, null, ControllingPlayer, out playerIndex))
            {
                this.ExitScreen();
            }
        }

        /////draws the credit lines over a darkened backdrop
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The backdrop darkens in proportion to TransitionAlpha, at two thirds of it.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(spriteBatch);

            Color thisColor = ColorWithMenuAlpha(Color.White);

            Vector2 vPosition = Vector2.Zero;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            HELPSPRITE.DrawSpriteCenter(spriteBatch, SharedGraphics.m_Frame, Vector2.Zero, ScreenMath.m_vLogicalScreenDims, 0, SpriteEffects.None, thisColor);

            for (int i = 0; i < m_szColumn1Values.Length; ++i)
			{
                // Centered rows are drawn at X 0 and aligned around it by SharedFonts; the
                // left-aligned disclaimer rows start 3 units inside the left edge of the safe
                // area.
                vPosition.X = m_Alignments[i] == eAlignHoriz.Center ? 0 : ScreenMath.LeftOfSafeArea + 3;
                vPosition.Y = m_fStringY[i];

                SharedFonts.DrawString(spriteBatch, m_Font, m_szColumn1Values[i], vPosition, thisColor, m_fStringHeights[i], m_Alignments[i], eAlignVert.Center, false);
			}
            
            m_InfoGlyphs.Draw(spriteBatch, TransitionAlpha);
            spriteBatch.End();
        }
    }
}
