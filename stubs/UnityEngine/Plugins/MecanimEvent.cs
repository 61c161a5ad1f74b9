// Stands in for the Mecanim Event System asset: an event placed on an animation state, the type of
// EventContext.current. The code reads none of its members.
public class MecanimEvent
{
}
