/*
 * Wraps an XNA GraphicsDeviceManager so that one exists only in the GDMTTYPE_SINGLETREDAPP mode.
 * In that mode the constructor creates the manager for the given game and the back-buffer size and
 * device members pass through to it; in any other mode no manager is made, getters return 0 or
 * null and setters do nothing.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Plank
{
    public class GraphicsDeviceManagerManager
    {
        public GraphicsDeviceManagerManager(Game game, GDMTTYPE type ) 
        {
            m_GDMType = type;
            m_Game = game;

            // The mode is fixed here, and because every pass-through member checks the same field,
            // the manager is never touched when it was not created.
            if ( m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP )
                m_GraphicsDeviceManager = new GraphicsDeviceManager(m_Game);
         }

        public void SetPreferredBackBufferSizes( int width, int height)
        {
            if (m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP)
            {
                m_GraphicsDeviceManager.PreferredBackBufferWidth = width;
                m_GraphicsDeviceManager.PreferredBackBufferHeight = height;

            }
        }
        public int PreferredBackBufferWidth
        {
            get
            {
                if (m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP)
                {
                    return m_GraphicsDeviceManager.PreferredBackBufferWidth;
                }
                return 0;
            }
            protected set
            {
                if ( m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP)
                    m_GraphicsDeviceManager.PreferredBackBufferWidth = value;
            }
        }

        public int PreferredBackBufferHeight
        {
            get
            {
                if (m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP)
                {

                    return m_GraphicsDeviceManager.PreferredBackBufferHeight;
                }
                return 0;
            }
            protected set
            {
                if (m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP)
                    m_GraphicsDeviceManager.PreferredBackBufferHeight = value;
            }
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                if (m_GDMType == GDMTTYPE.GDMTTYPE_SINGLETREDAPP)
                    return m_GraphicsDeviceManager.GraphicsDevice;
                // Outside the single mode callers receive null instead of a device and must check
                // for it.
                return null;
            }
        }

        public bool IsFullScreen
        {
            set
            {
              
            }
        }

        public void ToggleFullScreen()
        {
        }

        GDMTTYPE m_GDMType;

        GraphicsDeviceManager m_GraphicsDeviceManager;
        Game m_Game;

    }
}
