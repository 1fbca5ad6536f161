/*
 * Builds trees that pair a source and a target value, each derived by getInfo from a node whose
 * children come from getchilds. CreateList builds a tree with only source values; CreateMap pairs
 * two node trees, or an existing source-only tree with a new target node. Children are matched by
 * position only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.FieldbusMerge.Model.Common
{
  public class MergeSourceTargetMap<I, O>
  {
    private MergeSourceTargetMap(O source, O target)
    {
      Source = source;
      Target = target;
      Childs = new List<MergeSourceTargetMap<I, O>>();
    }

    private MergeSourceTargetMap(O device)
    {
      Source = device;
      Childs = new List<MergeSourceTargetMap<I, O>>();
    }

    public List<MergeSourceTargetMap<I, O>> Childs { get; }
    public O Source { get; set; }
    public O Target { get; set; }

    public static MergeSourceTargetMap<I, O> CreateList(I device, Func<I, O> getInfo, Func<I, IEnumerable<I>> getchilds)
    {
      var ret = new MergeSourceTargetMap<I, O>(getInfo(device));
      // A null child sequence from getchilds counts as empty, here and in both CreateMap
      // overloads.
      foreach (var child in ToNotNullList(getchilds(device)))
      {
        ret.Childs.Add(CreateList(child, getInfo, getchilds));
      }
      return ret;
    }

    public static MergeSourceTargetMap<I, O> CreateMap(MergeSourceTargetMap<I, O> source, I target, Func<I, O> getInfo, Func<I, IEnumerable<I>> getchilds)
    {
      // Reuses the source value already stored in the given tree instead of calling getInfo for
      // the source side.
      var ret = new MergeSourceTargetMap<I, O>(source.Source, getInfo(target));

      var sourceChilds = source.Childs;
      var targetChilds = ToNotNullList(getchilds(target));

      // Extra children on the longer side are dropped: 3 source and 2 target children give 2
      // mapped pairs.
      for (var i = 0; i < Math.Min(sourceChilds.Count, targetChilds.Count); i++)
      {
        ret.Childs.Add(CreateMap(sourceChilds[i], targetChilds[i], getInfo, getchilds));
      }

      return ret;
    }

    public static MergeSourceTargetMap<I, O> CreateMap(I source, I target, Func<I, O> getInfo, Func<I, IEnumerable<I>> getchilds)
    {
      var ret = new MergeSourceTargetMap<I, O>(getInfo(source), getInfo(target));

      var sourceChilds = ToNotNullList(getchilds(source));
      var targetChilds = ToNotNullList(getchilds(target));

      for (var i = 0; i < Math.Min(sourceChilds.Count, targetChilds.Count); i++)
      {
        ret.Childs.Add(CreateMap(sourceChilds[i], targetChilds[i], getInfo, getchilds));
      }

      return ret;
    }

    private static List<I> ToNotNullList(IEnumerable<I> childs)
    {
      if (childs == null)
      {
        return new List<I>();
      }

      return childs.ToList();
    }
  }
}
