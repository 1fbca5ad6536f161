/*
 * Kinds of change notification, covering content, managers, provider factories, components,
 * behaviors and signal consolidation.
 */
namespace LanviTix.FieldBus.Enum
{
    public enum EventType
    {
        ContentChanged,
        ConnectionManagerChanged,
        SimContentChanged,
        FieldBusProviderFactoryChanged,
        NoSimComponents,
        AddComponent,
        RemoveComponent,
        BehaviorAdded,
        BehaviorRemoving,
        BehaviorRemoved,
        SignalsConsolidated
    }
}
