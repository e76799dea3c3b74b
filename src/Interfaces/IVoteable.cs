using System;

namespace DialogueEngine.Interfaces
{
    /// <summary>
    /// IVoteable Interface
    /// </summary>
    public interface IVoteable
    {
        /// <summary>
        /// Adds a Vote
        /// </summary>
        /// <param name="ivob"></param>
        void AddVote(IVoteObject ivob);

        /// <summary>
        /// Gets the Number of Vote for this Type
        /// </summary>
        /// <param name="objtype"></param>
        /// <returns></returns>
        int getVoteCount(IVoteObject objtype);

        /// <summary>
        /// Sums the weighting of votes for the type that you specify.
        /// </summary>
        /// <param name="objtype"></param>
        /// <returns></returns>
        int getVoteWeight(IVoteObject objtype);

        /// <summary>
        /// Removes all votes given by this device owner
        /// </summary>
        /// <param name="owner"></param>
        void RemoveVotesByOwner(DialogueDevice owner);

        /// <summary>
        /// Clears all Votes
        /// </summary>
        void ClearVotes();

        /// <summary>
        /// Gets the number of votes currently stored
        /// </summary>
        int VoteCount { get; }

        /// <summary>
        /// Removes all Votes for this Type
        /// </summary>
        /// <param name="objtype"></param>
        void RemoveVotesByType(IVoteObject objtype);

        /// <summary>
        /// Removes this vote
        /// </summary>
        /// <param name="ivob"></param>
        void RemoveVote(IVoteObject ivob);

        /// <summary>
        /// Gets all associated votes from this owner for this container
        /// </summary>
        /// <param name="owner">The device owner owning the vote</param>
        /// <returns></returns>
        IVoteObject[] GetVotesByOwner(DialogueDevice owner);

        /// <summary>
        /// Gets all associated votes from this owner for this container
        /// </summary>
        /// <param name="objtype">the vote object type</param>
        /// <returns></returns>
        IVoteObject[] GetVotesByType(IVoteObject objtype);
    }
}
