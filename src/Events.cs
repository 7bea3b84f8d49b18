using System;

namespace SuperExtruder
{
    /// <summary>
    /// EventArgs for StateChanged event
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        /// <summary>
        /// The state in this particular event.
        /// </summary>
        public bool Value { get; private set; }        

        /// <summary>
        /// Initializes a new instance of the StateEventArgs class.
        /// </summary>
        /// <param name="state">The value in this event.</param>
        public StateEventArgs(bool state)
        {
            // The setter is private, so the state is fixed once the args are built and handlers
            // cannot change it.
            this.Value = state;
        }        
    }

    // <summary>
    // EventArgs for IndexChanged event
    // </summary>
    public class IndexChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event's new index
        /// </summary>
        public int NewIndex { get; private set; }


        /// <summary>
        /// Fill up the structure
        /// </summary>
        /// <param name="index">Event's new index</param>
        public IndexChangedEventArgs(int index)
        {
            NewIndex = index;
        }
    }

    // <summary>
    // EventArgs for ParamsChanged event
    // </summary>
    public class ParamsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event's new parameters
        /// </summary>
        public uint NewParams { get; private set; }


        /// <summary>
        /// Fill up the structure
        /// </summary>
        /// <param name="Params">New parameters</param>
        public ParamsChangedEventArgs(uint Params)
        {
            // Stored as-is; the flags are not checked against any known set.
            NewParams = Params;
        }
    }

    /// <summary>
    /// Unlike the other event args here, this one is filled in by handlers rather than fixed at
    /// construction: the field is public and writable, and starts as null until a handler assigns
    /// it.
    /// </summary>
    public class OnSerializeEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null if no handler sets it, so readers must check before use.
        /// </summary>
        public System.Object[] mxs_return;
    }
}
