/*
 * Supplies the property box for a selected collision free path statement, with resolver priority
 * 10. GetProperties casts without checking, so a caller must first get true from CanHandle for the
 * same object.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    using global::LanviTix.Properties;
    using TelveVo.Create3D;

    [System.ComponentModel.Composition.Export(typeof(IPropertyResolver))]
    public class CollisionFreePathStatementPropertyResolver : IPropertyResolver
    {
        public int Priority => 10;

        public bool CanHandle(object selectedObject)
        {
            return selectedObject is ICollisionFreePathStatement;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            var dpik = (ICollisionFreePathStatement)selectedObject;
            return new CollisionFreePathStatementPropertyBox(dpik);
        }
    }
}
