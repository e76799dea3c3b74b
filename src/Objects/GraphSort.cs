using System;
using DialogueEngine.Objects;
using System.Collections;
using DialogueEngine.Interfaces;

namespace DialogueEngine.Objects
{
    /// <summary>
    /// Places each shape by its recursive vote weight for up to three vote objects. Axis 0 maps to
    /// X, axis 1 to Y and axis 2 to Z.
    /// </summary>
    public class GraphSort : SortFunction
    {
        /// <summary>
        /// The vote objects that define the axes along which the shapes are sorted, based on the weight of their votes.
        /// </summary>
        private ArrayList voteAxis;
        /// <summary>
        /// The count is kept equal to voteAxis.Count by AddAxis.
        /// </summary>
        private int nrOfAxis;
        private float[] maxValue;
        private float[] minValue;
        private float[] maxSize;

        public GraphSort()
        {
            voteAxis = new ArrayList();
        }

        /// <summary>
        /// Override Sort method.
        /// </summary>
        /// <returns>
        /// An array of Positions for the shapes sorted. 
        /// </returns>
        public override Position[] Sort()
        {
            AxisSort();
            return MoveShapes();
        }

        public void AxisSort()
        {
            // The arrays are rebuilt on every sort, so axes added between sorts are included.
            maxValue = new float[nrOfAxis];
            minValue = new float[nrOfAxis];

            // maxSize always has three entries and holds the largest width, height and depth. It
            // is indexed by axis number in the loop below, so it only fits up to three axes.
            maxSize = new float[3];

            for (int i = 0; i < nrOfAxis; i++)
            {
                maxSize[i] = 0;
                maxValue[i] = -9999999;
                minValue[i] = 9999999;
            }

            for (int i = 0; i < Shapes.Length; i++)
            {
                for (int j = 0; j < nrOfAxis; j++)
                {
                    int value = Shapes[i].getVoteWeightRecursivly((IVoteObject)voteAxis[j]);

                    if (maxValue[j] < value)
                        maxValue[j] = value;
                    if (minValue[j] > value)
                        minValue[j] = value;
                }

                if (maxSize[0] < Shapes[i].Dimension.Width)
                    maxSize[0] = Shapes[i].Dimension.Width;
                if (maxSize[1] < Shapes[i].Dimension.Height)
                    maxSize[1] = Shapes[i].Dimension.Height;
                if (maxSize[2] < Shapes[i].Dimension.Depth)
                    maxSize[2] = Shapes[i].Dimension.Depth; 
            }
        }

        /// <summary>
        /// Add a VoteObject to the Axis counter vector.
        /// </summary>
        /// <param name="votObj"></param>
        public void AddAxis(IVoteObject votObj)
        {
            voteAxis.Add(votObj);
            nrOfAxis++;
        }

        /// <summary>
        /// Sorts the shapes based upon there votes into there new location.
        /// </summary>
        /// <returns>
        /// Array of Positions, with all the new positions for the Sorted Shapes
        /// </returns>
        private Position[] MoveShapes()
        {
            // Each axis is clamped to the area minus the size of the first shape, so the far edge
            // of a shape stays inside the area.
            float[] axisMax = new float[3];
            float[] axisMin = new float[3];
            float[] offset, factor;
            float[] clipValues = new float[nrOfAxis];
            factor = new float[nrOfAxis];
            offset = new float[nrOfAxis];

            Position maxSizePos;

            if (Shapes.Length > 0)
                maxSizePos = new Position(Shapes[0].Dimension.Width, Shapes[0].Dimension.Height);
            else
                maxSizePos = new Position();
            
            axisMax[0] = DimensionArea.Width - maxSizePos.X;
            axisMax[1] = DimensionArea.Height - maxSizePos.Y;
            axisMax[2] = DimensionArea.Depth - maxSizePos.Z;

            axisMin[0] = PositionArea.X;
            axisMin[1] = PositionArea.Y;
            axisMin[2] = PositionArea.Z;


            int d;
            for (d = 0; d < nrOfAxis; d++)
            {
                // The weight range [min, max] is mapped onto [axisMin, axisMax]. For example, with
                // weights from 0 to 10 and an X span from 0 to 500, the factor is 50, so a weight
                // of 4 is placed at X 200. If all the weights are equal, the factor is 0 and every
                // shape is placed at 0 on that axis.
                if (maxValue[d] - minValue[d] > 0)
                {
                    factor[d] = (axisMax[d] - axisMin[d]) / (maxValue[d] - minValue[d]);
                    offset[d] = axisMin[d] - (int)(factor[d] * minValue[d]);
                }
                else
                {
                    factor[d] = 0;
                    offset[d] = 0;
                }
            }

            Position[] retpos = new Position[Shapes.Length];

            for (int i = 0; i < Shapes.Length; i++)
            {
                for (int j = 0; j < nrOfAxis; j++)
                {
                    // Weights keep their sign, like the minimum in the offset above, so the lowest
                    // weight lands at the start of the axis and the highest at its far end.
                    clipValues[j] = Shapes[i].getVoteWeightRecursivly((IVoteObject)voteAxis[j]);
                }

                // default values for undefined vectors for nrOfAxis <3
                switch (nrOfAxis)
                {
                    case 3:
                        // Y is flipped against axisMax so that heavier votes are drawn higher on
                        // the screen.
                        retpos[i] = new Position(offset[0] + (float)Math.Round(clipValues[0] * factor[0]),
                                               (axisMax[1] - (offset[1] + (float)Math.Round(clipValues[1] * factor[1]))),
                                                offset[2] + (float)Math.Round(clipValues[2] * factor[2]));
                        break;
                    case 2:
                        retpos[i] = new Position(offset[0] + (float)Math.Round(clipValues[0] * factor[0]),
                                               (axisMax[1] - (offset[1] + (float)Math.Round(clipValues[1] * factor[1]))), 0);
                        break;
                    // With one axis, only X changes. The shape keeps its current Y, and Z is set
                    // to the area's Z.
                    case 1:
                        retpos[i] = new Position(offset[0] + (float)Math.Round(clipValues[0] * factor[0]),
                                               Shapes[i].Position.Y, PositionArea.Z);
                        break;
                }
            }
            return retpos;
        }
    }
}
