/*
 * Orders Shapes by distance from PositionArea, nearest first, with an in-place quicksort, then
 * computes grid positions column by column. Sort returns the positions without moving any shape.
 */
using System;
using DialogueEngine.Objects;

namespace DialogueEngine.Objects
{
    /// <summary>
    /// Basic implementation for a sort function, sorts according to a distance to the position given.
    /// </summary>
    public class BasicSort : SortFunction
    {
        public BasicSort()
        {
        }

        public override Position[] Sort()
        {
            // end is exclusive, so the whole array is the range 0 to Shapes.Length.
            QSort(0, Shapes.Length);
            return MoveShapes();
        }

        public void QSort(int start, int end)
        {
            int lower = start;
            int upper = end - 1;

            if (end - start >= 1)
            {
                // The first element is the pivot. After the scan it is swapped into upper, its
                // final place, and each side is then sorted on its own.
                double pivot = Shapes[start].Position.DistanceTo(PositionArea);
                while (upper > lower)
                {
                    while (Shapes[lower].Position.DistanceTo(PositionArea) <= pivot && lower <= end)
                    {
                        if (upper > lower)
                            lower++;
                        else
                            break;
                    }
                    while (Shapes[upper].Position.DistanceTo(PositionArea) > pivot && upper >= start && upper >= lower)
                        upper--;
                    if (upper > lower)
                        swap(lower, upper);
                }
                swap(start, upper);
                QSort(start, upper);
                QSort(upper + 1, end);
            }
        }

        public void swap(int i, int j)
        {
            Shape temp = Shapes[i];
            Shapes[i] = Shapes[j];
            Shapes[j] = temp;
        }

        private Position[] MoveShapes()
        {
            float startX = PositionArea.X;
            float startY = PositionArea.Y;

            float modX = 0;
            float modY = 0;

            Position[] retpos;

            // Each column holds ceil(sqrt(n)) shapes. With 5 shapes that is 3, so shapes 0 to 2
            // fill the first column and shapes 3 and 4 the second.
            int limit = (int)Math.Ceiling(Math.Sqrt(Shapes.Length));
            int limitstep = limit;
            float widthLimit = 0;

            retpos = new Position[Shapes.Length];

            for (int i = 0; i < Shapes.Length; i++)
            {
                if (i >= limit)
                {
                    limit += limitstep;
                    modY = 0;
                    // A new column starts 10 units to the right of the widest shape in the column
                    // before it.
                    modX = modX + 10 + widthLimit;
                    widthLimit = 0;
                }

                if (widthLimit < Shapes[i].Dimension.Width)
                    widthLimit = Shapes[i].Dimension.Width;

                // Shapes are brought to the front in sorted order, so the farthest shape is
                // brought forward last.
                Shapes[i].ToFront();

                // Each shape sits 30 below the one above it, and a column's first shape sits 30
                // below PositionArea, because modY is raised before it is used.
                modY += 30;
                retpos[i] = new Position(startX + modX, startY + modY);
            }

            return retpos;
        }
    }
}
