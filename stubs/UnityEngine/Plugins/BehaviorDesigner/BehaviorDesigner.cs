// Stands in for the Behavior Designer asset: aiCommon.cs imports its namespaces but uses none of
// their types. A namespace only exists in an assembly through a type, so each holds an internal one.
namespace BehaviorDesigner
{
    internal class NamespaceMarker
    {
    }
}

namespace BehaviorDesigner.Runtime
{
    internal class NamespaceMarker
    {
    }
}
