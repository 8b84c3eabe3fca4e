using System;

namespace Melvitia.Turtle.ControlLibrary.EventHandlers
{
    public delegate void BoolChangeEventHandler(object sender, BoolChangeEventArgs e);

    /// <summary>
    /// Arguments of an event that reports a new bool state.
    /// </summary>
    public class BoolChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The state after the change. It is set only in the constructor.
        /// </summary>
        public bool NewState { get; }

        public BoolChangeEventArgs(bool newState)
        {
            NewState = newState;
        }
    }
}
