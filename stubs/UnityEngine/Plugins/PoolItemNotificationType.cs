// Stands in for the Fast Pool asset: how a pool tells its objects they were taken out or put back.
// SendMessage sends OnFastInstantiate / OnFastDestroy (the IFastPoolItem methods) to the object.
public enum PoolItemNotificationType
{
    None,
    SendMessage,
}
