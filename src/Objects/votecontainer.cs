/*
 * Holds an ordered list of vote objects under a name, and answers counts, weight totals and
 * filtered lookups over them. Filters match either by owner reference or by the exact runtime type
 * of a sample vote, and in most methods a null sample means every vote. The removal loops edit the
 * list in place and step the index back, so shifted elements are not skipped. Getters return new
 * arrays, so changing a returned array does not change the list. Clone builds a container of
 * BasicVote copies and calls RemoveVote on each original vote's owner.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace DialogueEngine.Objects
{
    public class VoteContainer : Interfaces.IVoteable
    {
        /// <summary>
        /// Keeps insertion order. RemoveVote takes from index 0, so votes leave oldest first.
        /// </summary>
        private ArrayList votes;
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private void Init()
        {
            votes = new ArrayList();
        }

        public VoteContainer Clone()
        {
            VoteContainer newcontainer = new VoteContainer();
            // Loops over the snapshot array from GetVotes, so the loop is unaffected if this list
            // changes while it runs.
            foreach (Interfaces.IVoteObject aVote in GetVotes())
            {
                Interfaces.IVoteObject newVoteObject = new BasicVote();
                // Votes with no owner are skipped and do not appear in the clone.
                if (aVote.VoteOwner != null)
                {
                    newVoteObject.VoteOwner = aVote.VoteOwner;
                    newVoteObject.VoteWeight = aVote.VoteWeight;
                    newVoteObject.VoteObjectName = aVote.VoteObjectName;
                    newVoteObject.DateTimeVoteGiven = aVote.DateTimeVoteGiven;
                    // The copy points at the same Container as the original, not at newcontainer.
                    newVoteObject.Container = aVote.Container;

                    //take the vote from the original
                    aVote.VoteOwner.RemoveVote();

                    //give the vote to the new one
                    newcontainer.AddVote(newVoteObject);
                }
            }

            return newcontainer;
        }

        public VoteContainer()
        {
            name = "votes";
            Init();
        }

        public VoteContainer(string name)
        {
            this.name = name;  
            Init();
        }

        public void AddVote(Interfaces.IVoteObject ivob)
        {
            votes.Add(ivob);
        }

        public void RemoveVote(Interfaces.IVoteObject ivob)
        {
            votes.Remove(ivob);
        }

        public int getVoteCount(Interfaces.IVoteObject objtype)
        {
            int votecount = 0;
            // A null sample returns the total count without type filtering.
            if (objtype == null)
                return votes.Count;

            foreach (Interfaces.IVoteObject aVote in votes)
            {
                // Exact runtime type match, so instances of a subclass of the sample's type are
                // not counted. With a BasicVote sample, only BasicVote instances count.
                if (aVote.GetType() == objtype.GetType())
                    votecount++;
            }
            return votecount;
        }

        public int getVoteWeight(Interfaces.IVoteObject objtype)
        {
            int voteweight = 0;
            foreach (Interfaces.IVoteObject aVote in votes)
            {
                // Sums VoteWeight over matching votes. For example, three matching votes weighted
                // 2, 3 and 5 give 10. A null sample sums every vote.
                if (objtype == null || aVote.GetType() == objtype.GetType())
                    voteweight += aVote.VoteWeight;
            }
            return voteweight;
        }

        /// <summary>
        /// Removes all votes from the container that were cast by a given dialogueDevice
        /// </summary>
        /// <param name="owner"></param>
        public void RemoveVotesByOwner(DialogueDevice owner)
        {
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                if (aVote.VoteOwner == owner)
                {
                    // Removing shifts later elements left by one, so the index is stepped back to
                    // recheck the same slot. For [A(owner), B(owner), C]: A is removed at 0, the
                    // index goes to -1 and then back to 0, where B now sits and is removed too.
                    votes.Remove(aVote);
                    votecount--;
                }
            }
        }

        /// <summary>
        /// Removes a vote from the container that was cast by a given dialogueDevice
        /// </summary>
        /// <param name="owner"></param>
        public void RemoveVoteByOwner(DialogueDevice owner)
        {
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                if (aVote.VoteOwner == owner)
                {
                    // Stops after the first match in list order, leaving any later votes by the
                    // same owner.
                    votes.Remove(aVote);
                    break;
                }
            }
        }

        /// <summary>
        /// Clears all votes out of the container
        /// </summary>
        public void ClearVotes()
        {
            votes.Clear();
        }

        public int VoteCount
        {
            get { return votes.Count; }
        }

        /// <summary>
        /// Removes all votes of a given type from the container.
        /// </summary>
        /// <param name="objtype"></param>
        public void RemoveVotesByType(Interfaces.IVoteObject objtype)
        {
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                // Unlike the getters, a null sample is not treated as "all": objtype.GetType() is
                // called on it and throws NullReferenceException.
                if (aVote.GetType() == objtype.GetType())
                {
                    votes.Remove(aVote);
                    votecount--;
                }
            }
        }

        /// <summary>
        /// Removes the first vote from the list and returns it
        /// </summary>
        /// <returns></returns>
        public Interfaces.IVoteObject RemoveVote()
        {
            // An empty list returns null rather than throwing.
            if (votes.Count < 1)
                return null;

            Interfaces.IVoteObject ret = (Interfaces.IVoteObject)votes[0];
            votes.RemoveAt(0);
            return ret;
        }

        /// <summary>
        /// Returns an array of votes that was cast by a given dialogueDevice
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public Interfaces.IVoteObject[] GetVotesByOwner(DialogueDevice owner)
        {
            ArrayList retvotes = new ArrayList();
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                if (aVote.VoteOwner == owner)
                {
                    retvotes.Add(aVote);
                }
            }

            // Sized to the match count, so no match gives a zero-length array, never null.
            Interfaces.IVoteObject[] ret = new Interfaces.IVoteObject[retvotes.Count];
            retvotes.CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// Returns a single vote that was cast by a given dialogueDevice
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public Interfaces.IVoteObject GetVoteByOwner(DialogueDevice owner)
        {
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                // Returns the earliest matching vote in list order, or null when none match.
                if (aVote.VoteOwner == owner)
                {
                    return aVote;
                }
            }
            return null;
        }

        public Interfaces.IVoteObject[] GetVotesByType(Interfaces.IVoteObject objtype)
        {
            ArrayList retvotes = new ArrayList();
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                // A null sample copies every vote, the same as GetVotes.
                if (objtype == null || aVote.GetType() == objtype.GetType())
                {
                    retvotes.Add(aVote);
                }
            }
            Interfaces.IVoteObject[] ret = new Interfaces.IVoteObject[retvotes.Count];
            retvotes.CopyTo(ret);
            return ret;
        }


        public Interfaces.IVoteObject[] GetVotes()
        {
            // Copies into a new array so callers cannot change the list through the result.
            ArrayList retvotes = new ArrayList();
            for (int votecount = 0; votecount < votes.Count; votecount++)
            {
                Interfaces.IVoteObject aVote = (Interfaces.IVoteObject)votes[votecount];
                retvotes.Add(aVote);
            }
            Interfaces.IVoteObject[] ret = new Interfaces.IVoteObject[retvotes.Count];
            retvotes.CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// A do-nothing default that subclasses can override.
        /// </summary>
        public virtual void Render() { }
    }
}
