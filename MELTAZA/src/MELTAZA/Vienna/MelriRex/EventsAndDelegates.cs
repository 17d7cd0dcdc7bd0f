using System;
using MELTAZA.Vienna.MelriRex.Common;

namespace MELTAZA.Vienna.MelriRex
{
    /// <summary>
    /// Delegate for connection state changed event handling
    /// Call Backs for event handling
    /// </summary>
    /// <param name="sender">The sender of the connection state changed event</param>
    /// <param name="e">The type of connection state changed event arguments</param>
    public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionStateChangedEventArgs e);

    /// <summary>
    /// Event arguments for the connection state changed event 
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The new connection state after the connection state changed event
        /// </summary>
        private ConnectionState newState;
        
        /// <summary>
        /// The constructor for the connection state changed event argument
        /// </summary>
        /// <param name="newState">The new connection state</param>
        public ConnectionStateChangedEventArgs(ConnectionState newState)
        {
            // The state is fixed at construction; handlers read it through NewState only.
            this.newState = newState;
        }
        
        /// <summary>
        /// Property to get the new connection state
        /// </summary>
        public ConnectionState NewState
        {
            get { return newState; }
        }
        

    }

}
