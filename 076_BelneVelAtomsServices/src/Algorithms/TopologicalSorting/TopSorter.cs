/*
 * Orders items so that each comes after the items it depends on, and groups them into levels.
 * Items are added with AddItem. Run then asks a callback for each item's dependencies and records
 * them on the nested nodes as successor lists and predecessor counts. It then keeps taking out
 * every node whose count has fallen to zero. Each batch taken out becomes one row of the result.
 * If a pass finds no such node, the sort stops with a circular reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.Algorithms.TopologicalSorting
{
    public class TopSorter<T> : ITopSorter<T>
    {
        /// <summary>
        /// Nodes are kept in insertion order; the indexer and NumItems read this list, so removing
        /// an item shifts the indexes of later items.
        /// </summary>
        private readonly List<TopSortNode> nodes;
        /// <summary>
        /// Rows are appended here by AddToResult; only Clear empties it.
        /// </summary>
        private readonly TopSortResultList result;
        /// <summary>
        /// Number of nodes already placed in a row; Sort loops until it equals the node count, so
        /// it must stay in step with the nodes' Processed flags.
        /// </summary>
        private int processed;

        public TopSorter()
        {
            processed = 0;
            nodes = new List<TopSortNode>();
            result = new TopSortResultList();
        }

        public int NumItems => nodes.Count;

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= nodes.Count)
                {
                    throw new IndexOutOfRangeException();
                }
                return nodes[index].Element;
            }
        }

        public void AddItem(T item)
        {
            // Duplicates, as judged by FindItem, are ignored, so adding the same item twice leaves
            // one node.
            if (FindItem(item) != null)
            {
                return;
            }
            nodes.Add(new TopSortNode(item));
        }


        public void Clear()
        {
            processed = 0;
            nodes.Clear();
            result.Clear();
        }

        /// <summary>
        /// Dependencies that were never added are dropped by the FindItem filter. A callback that
        /// returns null instead of a list makes Select throw, which ends as E_INTERNALERROR.
        /// </summary>
        public TopSortState Preprocess(TopSortCallback callback)
        {
            TopSortState retValue = TopSortState.S_OK;
            try
            {
                if (callback == null)
                {
                    retValue = TopSortState.E_INVALIDCALLBACK;
                }
                else
                {
                    foreach (TopSortNode node in nodes)
                    {
                        // The variable named predecessor holds a dependency. The dependent node is
                        // passed to AddSuccessor on it, so the edge records that the
                        // dependency must come first.
                        foreach (TopSortNode predecessor in callback(node.Element).Select(FindItem).Where(node2 => node2 != null))
                        {
                            // AddSuccessor ignores an edge that already exists, so a dependency
                            // listed twice counts only once.
                            predecessor.AddSuccessor(node);
                        }
                    }
                }
            }
            catch (Exception)
            {
                retValue = TopSortState.E_INTERNALERROR;
            }
            return retValue;
        }

        public void RemoveItem(T item)
        {
            TopSortNode node = FindItem(item);
            if (node != null)
            {
                // Outgoing edges first: each dependent's predecessor count goes down by one.
                node.RemoveAllSuccessors();
                // Then incoming edges, from any node that lists this one as a successor, so no
                // remaining node keeps a count for it.
                foreach (TopSortNode node2 in nodes)
                {
                    node2.RemoveSuccessor(node);
                }
                nodes.Remove(node);
            }
        }


        /// <summary>
        /// On any failure the returned result holds the state with a null list, even if Sort had
        /// already appended some rows.
        /// </summary>
        public TopSortResult Run(TopSortCallback callback)
        {
            TopSortState state = TopSortState.S_OK;
            try
            {
                CleanProcessingStates();
                state = Preprocess(callback);
                if (state != TopSortState.S_OK)
                {
                    return new TopSortResult(state, null);
                }
                state = Sort();
                if (state != TopSortState.S_OK)
                {
                    return new TopSortResult(state, null);
                }
            }
            catch (Exception)
            {
                state = TopSortState.E_INTERNALERROR;
                return new TopSortResult(state, null);
            }
            return new TopSortResult(state, result);
        }

        /// <summary>
        /// Example: with A, B and C, where B depends on A and C on A and B, the counts are A 0, B
        /// 1, C 2. The first pass frees A and drops B to 0 and C to 1, giving row [A], then [B],
        /// then [C]. If C depended only on A, the rows would be [A] and [B, C]. With no nodes the
        /// loop never runs and S_OK is returned.
        /// </summary>
        public TopSortState Sort()
        {
            TopSortState retValue = TopSortState.S_OK;
            var free = new List<TopSortNode>();
            while (processed != nodes.Count)
            {
                if ((retValue = FindFreeElements(ref free)) != TopSortState.S_OK)
                {
                    break;
                }
                if ((retValue = RemoveFreeElements(free)) != TopSortState.S_OK)
                {
                    break;
                }
                if ((retValue = AddToResult(free)) != TopSortState.S_OK)
                {
                    break;
                }
            }
            return retValue;
        }

        private TopSortState AddToResult(List<TopSortNode> row)
        {
            // The elements are copied because Sort reuses the free list and FindFreeElements
            // clears it on the next pass.
            var item = new List<T>();
            foreach (TopSortNode node in row)
            {
                item.Add(node.Element);
            }
            result.Add(item);
            return TopSortState.S_OK;
        }

        /// <summary>
        /// Resets the flags and the counter so a repeated Run starts with every node unplaced.
        /// </summary>
        private void CleanProcessingStates()
        {
            processed = 0;
            foreach (TopSortNode node in nodes)
            {
                node.Processed = false;
            }
        }

        /// <summary>
        /// An empty set while nodes remain means every remaining node waits on another, as when A
        /// depends on B and B on A.
        /// </summary>
        private TopSortState FindFreeElements(ref List<TopSortNode> result)
        {
            TopSortState state = TopSortState.S_OK;
            result.Clear();
            foreach (TopSortNode node in nodes)
            {
                if ((node.CountPredecessors == 0) && !node.Processed)
                {
                    result.Add(node);
                }
            }
            if (result.Count == 0)
            {
                state = TopSortState.E_CIRCULARREFERENCE;
            }
            return state;
        }

        /// <summary>
        /// Value types match by Equals. Anything else matches only by reference, so two separately
        /// built equal strings count as different items. A null item matches a node holding null.
        /// </summary>
        private TopSortNode FindItem(T item)
        {
            foreach (TopSortNode node in nodes)
            {
                if (item is ValueType)
                {
                    if (item.Equals(node.Element))
                    {
                        return node;
                    }
                }
                else if ((object) item == (object) node.Element)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Nodes whose counts drop to zero here are not picked up in this pass; they become free in
        /// the next FindFreeElements call.
        /// </summary>
        private TopSortState RemoveFreeElements(List<TopSortNode> free)
        {
            foreach (TopSortNode node in free)
            {
                node.RemoveAllSuccessors();
                node.Processed = true;
                processed++;
            }
            return TopSortState.S_OK;
        }


        /// <summary>
        /// Keeps its outgoing edges, which point to the nodes that depend on it, and only a count
        /// of incoming edges. The three successor methods are the only code that changes that
        /// count, keeping it equal to the number of nodes that list this one.
        /// </summary>
        protected class TopSortNode
        {
            private readonly T m_element;
            private readonly List<TopSortNode> m_successors;
            private int m_cnt_predecessors;
            private bool m_processed;

            public TopSortNode(T element)
            {
                m_element = element;
                m_processed = false;
                m_cnt_predecessors = 0;
                m_successors = new List<TopSortNode>();
            }

            public T Element => m_element;

            public bool Processed
            {
                get { return m_processed; }
                set { m_processed = value; }
            }

            public int CountPredecessors => m_cnt_predecessors;

            public void AddSuccessor(TopSortNode node)
            {
                if (!m_successors.Contains(node))
                {
                    m_successors.Add(node);
                    node.m_cnt_predecessors++;
                }
            }

            public void RemoveSuccessor(TopSortNode node)
            {
                if (m_successors.Remove(node))
                {
                    node.m_cnt_predecessors--;
                }
            }

            public void RemoveAllSuccessors()
            {
                foreach (TopSortNode node in m_successors)
                {
                    node.m_cnt_predecessors--;
                }
                m_successors.Clear();
            }
        }


        public enum TopSortState
        {
            S_OK = 0x0,
            E_CIRCULARREFERENCE = 0x1,
            E_INVALIDCALLBACK = 0x2,
            E_INTERNALERROR = 0x3E7,
            E_UNKNOWN = 0x3E8
        }

        public class TopSortResult
        {
            private readonly TopSortResultList m_list;
            private readonly TopSortState m_state;

            public TopSortResult(TopSortState state, TopSortResultList list)
            {
                m_state = state;
                m_list = list;
            }

            public TopSortState State => m_state;

            public TopSortResultList ResultList => m_list;
        }

        /// <summary>
        /// Each inner list is one level of the order; items in the same level never depend on each
        /// other.
        /// </summary>
        public class TopSortResultList : List<List<T>>
        {
        }

        /// <summary>
        /// Returns the items that the given item depends on, which must be placed before it.
        /// </summary>
        public delegate List<T> TopSortCallback(T item);
    }
}
