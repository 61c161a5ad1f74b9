/*
 * Interface whose implementers receive OnFastInstantiate and OnFastDestroy callbacks from
 * whichever code calls them.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public interface IFastPoolItem
{
    void OnFastInstantiate();
    void OnFastDestroy();
}
