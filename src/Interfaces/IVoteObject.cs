using System;

namespace DialogueEngine.Interfaces
{
    /// <summary>
    /// Defines an Interface for a Shape that can be Voted (by a user)
    /// </summary>
    public interface IVoteObject : IPersistable
    {
        /// <summary>
        /// Gets or Sets the Device which gives the perform the Vote
        /// </summary>
        DialogueDevice VoteOwner { get; set; }

        /// <summary>
        /// Gets or Sets the Level of Importance of this Vote Object within the Voteing container which will store it.
        /// </summary>
        int VoteWeight { get; set; }

        /// <summary>
        /// A Vote Friendly Name
        /// </summary>
        string VoteObjectName { get; set; }

        /// <summary>
        /// Gets or Sets the Date and Time of the Vote Example: 2/3/2010 0:03:37 when Menu[0] was voted
        /// </summary>
        DateTime DateTimeVoteGiven { get; set; }

        /// <summary>
        /// Gets or Sets the Container where this voteobject is stored
        /// </summary>
        IVoteable Container { get; set; }
    }
}
