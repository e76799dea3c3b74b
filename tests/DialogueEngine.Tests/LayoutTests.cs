/*
 * Checks the layout helpers on a parent's children. BasicSort orders them by distance to the
 * area's start and stacks them in columns. GraphSort maps vote weights of chosen kinds onto the
 * area's axes. A caller's RankFunction sets an Order that sorting the children then follows. Sort
 * returns the target positions in sorted order.
 */
using System;
using DialogueEngine.Interfaces;
using DialogueEngine.Objects;
using Xunit;

namespace DialogueEngine.Tests
{
    public class LayoutTests
    {
        private static Shape Child(Shape parent, float x, float width)
        {
            Shape s = new Shape();
            // The text names the X, so assertions can read the order back.
            s.Text = "at " + x;
            s.SetPosition(x, 0);
            s.SetDimension(width, 10);
            parent.AddChild(s);
            return s;
        }

        [Fact]
        public void BasicSortPlacesChildrenNearestFirstInColumns()
        {
            Shape parent = new Shape();
            Shape far = Child(parent, 3, 20);
            Shape near = Child(parent, 1, 10);
            Shape middle = Child(parent, 2, 10);
            BasicSort sort = new BasicSort { PositionArea = new Position(0, 0) };

            Position[] targets = parent.Sort(sort);

            Assert.Equal(new[] { "at 1", "at 2", "at 3" }, Array.ConvertAll(sort.Shapes, s => s.Text));
            // Columns of ceil(sqrt(3)) = 2, rows 30 apart; the next column starts 10 past the
            // widest shape of the column before it.
            Assert.Equal(new[] { new Position(0, 30), new Position(0, 60), new Position(20, 30) }, targets);
            // far was added first and is still the first child, so Sort does not reorder the child
            // list itself.
            Assert.Same(far, parent.GetFirstChildNode());
        }
        private static GraphSort Graph(float x, params IVoteObject[] axes)
        {
            GraphSort sort = new GraphSort { PositionArea = new Position(x, 0), DimensionArea = new Dimension(500, 300) };
            foreach (IVoteObject axis in axes)
                sort.AddAxis(axis);
            return sort;
        }

        [Fact]
        public void GraphSortPlacesChildrenByVoteWeightOnOneOrTwoAxes()
        {
            Shape parent = new Shape();
            for (int i = 0; i < 3; i++)
            {
                Shape s = new Shape();
                s.SetPosition(0, 7);
                s.SetDimension(100, 50);
                parent.AddChild(s);
                // Child i gets BasicVote weight 0, 5 and 10 and SpecialVote weight 0, 1 and 2, for
                // i from 0 to 2.
                s.AddVote(new BasicVote { VoteWeight = 5 * i });
                s.AddVote(new SpecialVote { VoteWeight = i });
            }

            // One axis: X spans 0 to 500 - 100 by weight 0 to 10; Y stays as it was.
            Assert.Equal(new[] { new Position(0, 7), new Position(200, 7), new Position(400, 7) },
                parent.Sort(Graph(0, new BasicVote())));
            // Two axes: Y spans 300 - 50 down to 0, heavier votes higher.
            Assert.Equal(new[] { new Position(0, 250), new Position(200, 125), new Position(400, 0) },
                parent.Sort(Graph(0, new BasicVote(), new SpecialVote())));
            // Weights of -10 to 0 span the same X range.
            foreach (Shape s in parent.GetChildren())
                s.AddVote(new BasicVote { VoteWeight = -10 });
            // Each child's BasicVote total falls by 10, to -10, -5 and 0. The targets stay at 0,
            // 200 and 400 because only the spread of the weights counts.
            Assert.Equal(new[] { new Position(0, 7), new Position(200, 7), new Position(400, 7) },
                parent.Sort(Graph(0, new BasicVote())));
        }

        [Fact]
        public void GraphSortPutsEqualWeightsAtZeroWhereverTheAreaStarts()
        {
            Shape parent = new Shape();
            for (int i = 0; i < 2; i++)
                Child(parent, 0, 100).AddVote(new BasicVote { VoteWeight = 3 });

            Position[] targets = parent.Sort(Graph(20, new BasicVote()));

            // With both weights at 3 the spread is zero, and the expected X is 0 rather than the
            // area's start of 20.
            Assert.All(targets, p => Assert.Equal(0, p.X));
        }

        private class ByVoteWeight : RankFunction
        {
            public override void Rank()
            {
                // Order is the negated total weight, so weights 3, 2 and 1 become -3, -2 and -1
                // and the heaviest comes first once sorted.
                foreach (Shape s in Shapes)
                    s.Order = -s.getVoteWeight(null);
            }
        }

        [Fact]
        public void ACallersRankFunctionRanksTheChildren()
        {
            Shape parent = new Shape();
            Child(parent, 1, 10).AddVote(new BasicVote { VoteWeight = 1 });
            Child(parent, 3, 10).AddVote(new BasicVote { VoteWeight = 3 });
            Child(parent, 2, 10).AddVote(new BasicVote { VoteWeight = 2 });

            parent.Rank(new ByVoteWeight());
            Shape[] ranked = parent.GetChildren();
            // Rank only sets Order; Array.Sort on the returned children applies it through the
            // shapes' own comparison.
            Array.Sort(ranked);

            Assert.Equal(new[] { "at 3", "at 2", "at 1" }, Array.ConvertAll(ranked, s => s.Text));
        }
    }
}
