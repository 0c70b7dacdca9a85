/*
 * Event data with read-only properties holding an optional player index, a list of integer choice
 * indices and an arbitrary tag object.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Plank
{
    class NestedMenuChoiceEventArgs : EventArgs
    {
        public NestedMenuChoiceEventArgs(PlayerIndex? playerIndex, List<int> iChoiceIndices, object tag)
        {
            _playerIndex = playerIndex;
            _Tag = tag;
            // The list is kept by reference, so the caller's later edits show through
            // ChoiceIndices.
            _iChoiceIndices = iChoiceIndices;
        }
        public NestedMenuChoiceEventArgs(PlayerIndex playerIndex, List<int> iChoiceIndices)
            : this(playerIndex, iChoiceIndices, null)
        {
        }

        public PlayerIndex? PlayerIndex
        {
            get { return _playerIndex; }
        }
        public List<int> ChoiceIndices
        {
            get { return _iChoiceIndices; }
        }
        public object UserObject
        {
            get { return _Tag; }
        }
        private PlayerIndex? _playerIndex;
        private List<int> _iChoiceIndices;
        private object _Tag;
    }
}
