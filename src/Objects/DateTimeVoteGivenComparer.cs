/*
 * Orders vote objects by the time they were given, newest first, because y is compared with x; any
 * pair that is not two votes compares as equal.
 */
using System;
using System.Collections;
using DialogueEngine.Interfaces;

namespace DialogueEngine.Objects
{
    public class DateTimeVoteGivenComparer : IComparer
    {
        public DateTimeVoteGivenComparer()
        {
        }

        public int Compare(Object x, Object y)
        {
            if (x is IVoteObject && y is IVoteObject)
            {
                return ((IVoteObject)y).DateTimeVoteGiven.Ticks.CompareTo(((IVoteObject)x).DateTimeVoteGiven.Ticks);
            }
            return 0;
        }
    }
}
