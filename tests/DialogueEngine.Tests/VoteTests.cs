/*
 * Tests vote containers: counts and weights filtered by vote type and by owner, recursive totals
 * over children, cloning that keeps only owned votes, and the comparer that sorts votes newest
 * first. A null type filter means all votes.
 */
using System;
using System.Collections;
using DialogueEngine.Interfaces;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class VoteTests
    {
        [Fact]
        public void VotesAreCountedWeighedAndRemovedByExactTypeAndByOwner()
        {
            DialogueDevice alice = new DialogueDevice();
            DialogueDevice bob = new DialogueDevice();
            Shape s = new Shape();
            Shape child = new Shape();
            s.AddChild(child);
            BasicVote fromAlice = new BasicVote { VoteWeight = 2 };
            alice.AddVote(fromAlice);
            s.AddVote(fromAlice);
            s.AddVote(new BasicVote { VoteWeight = 3, VoteOwner = bob });
            s.AddVote(new SpecialVote { VoteWeight = 5, VoteOwner = bob });
            child.AddVote(new BasicVote { VoteWeight = 4 });

            // Adding fromAlice to s makes s its Container.
            Assert.Same(s, fromAlice.Container);
            // s holds Basic 2, Basic 3 and Special 5, and its child holds Basic 4. Matching is by
            // exact type, so BasicVote gives count 2 and weight 2+3 = 5, while null gives count 3
            // and weight 10. Recursive BasicVote weight adds the child's vote: 5+4 = 9.
            Assert.Equal(2, s.getVoteCount(new BasicVote()));
            Assert.Equal(3, s.getVoteCount(null));
            Assert.Equal(5, s.getVoteWeight(new BasicVote()));
            Assert.Equal(10, s.getVoteWeight(null));
            Assert.Equal(9, s.getVoteWeightRecursivly(new BasicVote()));
            Assert.Equal(2, s.GetVotesByOwner(bob).Length);

            // fromAlice has no VoteOwner in its initializer, yet it is removed as alice's, so
            // alice.AddVote ties the vote to alice.
            s.RemoveVotesByOwner(alice);
            Assert.Equal(2, s.VoteCount);
            s.RemoveVotesByType(new SpecialVote());
            // After the SpecialVote is removed, only bob's BasicVote weight of 3 is left.
            Assert.Equal(3, s.getVoteWeight(null));
            s.ClearVotes();
            Assert.Equal(0, s.VoteCount);
        }

        [Fact]
        public void CloningAContainerMovesOwnedVotesAndDropsUnownedOnes()
        {
            DialogueDevice d = new DialogueDevice();
            d.AddVote(new BasicVote(), 2);
            Shape s = new Shape();
            BasicVote owned = new BasicVote { VoteWeight = 4, VoteOwner = d, VoteObjectName = "yes" };
            s.AddVote(owned);
            s.AddVote(new BasicVote());

            // The clone keeps only the owned vote, as a new object with the same weight, name and
            // owner. The unowned vote is dropped. Neither the owner's count (1) nor the source's
            // count (2) changes.
            VoteContainer moved = s.VoteContainer.Clone();

            IVoteObject copy = Assert.Single(moved.GetVotes());
            Assert.NotSame(owned, copy);
            Assert.Equal(4, copy.VoteWeight);
            Assert.Equal("yes", copy.VoteObjectName);
            Assert.Same(d, copy.VoteOwner);
            Assert.Equal(1, d.VoteCount);
            Assert.Equal(2, s.VoteCount);
        }

        [Fact]
        public void VotesSortNewestFirst()
        {
            BasicVote old = new BasicVote { DateTimeVoteGiven = new DateTime(2020, 1, 1) };
            BasicVote recent = new BasicVote { DateTimeVoteGiven = new DateTime(2024, 1, 1) };
            ArrayList votes = new ArrayList { old, recent };

            // The comparer orders by DateTimeVoteGiven in descending order.
            votes.Sort(new DateTimeVoteGivenComparer());

            Assert.Same(recent, votes[0]);
            Assert.Same(old, votes[1]);
        }
    }
}
