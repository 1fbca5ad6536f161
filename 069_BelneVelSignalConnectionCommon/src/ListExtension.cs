/*
 * Copies a sequence into a new list typed as its base type To, in the same order.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.Common
{
    public static class ListExtension
    {
        public static IList<To> Convert<From, To>(this IEnumerable<From> list) where From : To
        {
            IList<To> retList = new List<To>();
            foreach (From item in list)
            {
                // No cast is needed because the From : To constraint makes each item a To; an
                // empty input gives an empty list.
                retList.Add(item);
            }
            return retList;
        }  
    }
}
