/*
 * Splits a list of numbers into consecutive value ranges, each with the labels of the items inside
 * it, treating -1 as a separate group placed first. Values other than -1 are sorted and given
 * group numbers by rank, equal neighbours are kept in one group, and each group's start and end
 * are recorded. Labels are then joined, comma-separated, into the first range whose end is not
 * below each item's value.
 */
using System;
using System.Collections.Generic;

namespace qimt
{
    class ListGroup
    {
        public List<double> starts;
        public List<double> ends;
        public List<string> members;

        /// <summary>
        /// itemMembers must hold at least as many labels as itemsToGroup has values, in the same
        /// order.
        /// </summary>
        public ListGroup(int numGroups, List<double> itemsToGroup, List<string> itemMembers)
        {
            List<double> arr = new List<double>(itemsToGroup.Count);
            bool containsNegative = false;
            foreach (double value in itemsToGroup)
            {
                if (value != -1) arr.Add(value);
                else containsNegative = true;
            }
            arr.Sort();
            starts = new List<double>();
            ends = new List<double>();

            List<int> mapSet = new List<int>();

            for (int i = 0; i < arr.Count; i++)
            {
                mapSet.Add(0);
                // can't reliably determine ages if there are rather few items
                if (arr.Count > 10) mapSet[i] = Convert.ToInt32((i + 1) * (numGroups - 1) / (arr.Count + 1));
                else mapSet[i] = Convert.ToInt32((i + 1) * 3 / (arr.Count + 1));
            }

            // We need to run through a second time so that if there are repeated values, they'll remain grouped
            for (int i = 0; i < arr.Count - 1; i++)
            {
                // This copies the group forward only between adjacent equal values, so a run of
                // duplicates takes the group of its first member.
                if (arr[i] == arr[i + 1] && mapSet[i] != mapSet[i + 1])
                {
                    mapSet[i + 1] = mapSet[i];
                }
            }

            for (int i = 0; i < arr.Count; i++)
            {
                if (i == 0) starts.Add(arr[i]);
                if (i == arr.Count - 1) ends.Add(arr[i]);
                if (i > 0 && mapSet[i] != mapSet[i - 1]) starts.Add(arr[i]);
                if (i < arr.Count - 1 && mapSet[i] != mapSet[i + 1]) ends.Add(arr[i]);
            }
            if (containsNegative)
            {
                // A -1 group is put in front as the range -1 to -1, so -1 items fall into it
                // during the membership pass.
                starts.Insert(0, -1);
                ends.Insert(0, -1);
            }

            members = new List<string>(starts.Count);
            for (int i = 0; i < starts.Count; i++) members.Add("");

            for (int i = 0; i < itemsToGroup.Count; i++)
            {
                for (int j = 0; j < starts.Count; j++)
                {
                    // Items are visited in input order, not sorted order, so each label list
                    // follows the caller's original order.
                    if (itemsToGroup[i] <= ends[j])
                    {
                        if (members[j].Length == 0)
                        {
                            members[j] = itemMembers[i];
                            break;
                        }
                        else
                        {
                            members[j] = members[j] + "," + itemMembers[i];
                            break;
                        }
                    }
                }
            }
        }

        public int GetNumber()
        {
            return starts.Count;
        }

        public override string ToString()
        {
            string str = "starts : stops : members";
            for (int i = 0; i < starts.Count; i++)
            {
                str = str + "\n" + starts[i] + " : " + ends[i] + " : " + members[i];
            }
            return str;
        }
    }
}
