namespace BelneVel.Krl2.Parsing.ModelTransformer {
  using Antlr.Runtime.Tree;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  /// Transforms grammar block <c>response_distance</c> which represents the fact that a trigger is based on distances.
  /// </summary>
  internal class ModelTransformerTriggerDistance : BaseModelTransformer {
    public override object Transform(CommonTree tree, object parent) {
      // Only a flag is set, and null is returned, so no child nodes of this tree attach anywhere.
      if (parent is Trigger trigger) {
        trigger.TriggerType = TriggerType.Distance;
        return null;
      }

      return base.Transform(tree, parent);
    }
  }
}
