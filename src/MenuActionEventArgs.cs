#region Using Statements

using System;
using Microsoft.Xna.Framework;

#endregion Using Statements

namespace Plank
{

    #region MenuActionEventArgs

    /// <summary>
    /// Event arguments for the event raised when a menu selection is made.
    /// </summary>
    public class MenuActionEventArgs<TagType> : EventArgs
    {
        #region Fields

        int menuSelection;
        PlayerIndex playerIndex;
        TagType tag;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the controlling player.
        /// </summary>
        public PlayerIndex PlayerIndex { get { return playerIndex; } }

        /// <summary>
        /// Gets the index of the selected menu entry.
        /// </summary>
        public int MenuSelection { get { return menuSelection; } }

        /// <summary>
        /// Gets the tag attached to the selection.
        /// </summary>
        public TagType Tag { get { return tag; } }

        #endregion Properties
        
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuActionEventArgs(int menuSelection, PlayerIndex playerIndex)
        {
            // The tag stays at its default value with this overload.
            this.playerIndex = playerIndex;
            this.menuSelection = menuSelection;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuActionEventArgs(int menuSelection, PlayerIndex playerIndex,TagType tag )
        {
            this.playerIndex = playerIndex;
            this.menuSelection = menuSelection;
            this.tag = tag;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public MenuActionEventArgs(MenuActionEventArgs<NO_TAG> inputMenuAction, TagType tag )
        {
            this.playerIndex = inputMenuAction.playerIndex;
            this.menuSelection = inputMenuAction.menuSelection;
            this.tag = tag;
        }

        #endregion Initialization
    }

    #endregion MenuActionEventArgs

    /// <summary>
    /// Tag type of a MenuActionEventArgs that carries no tag.
    /// </summary>
    public class NO_TAG
    {
    }
}
