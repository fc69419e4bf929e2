namespace ExitGames.Client.Photon
{
    /// <summary>Caching options for events that are in the Room (available for late joining players as well).</summary>
    public enum EventCaching : byte
    {
        /// <summary>Default value (not sent).</summary>
        DoNotCache,

        /// <summary>[Obsolete] We don't need this option anymore, as it's basically the same as AddToRoomCache.</summary>
        [System.Obsolete]
        MergeCache,

        /// <summary>[Obsolete] This is a option that clears the Cache of all entries. Not used for a long time, so this is also obsolete. Better send a cache slice index: SliceSetIndex and SlicePurgeIndex.</summary>
        [System.Obsolete]
        ReplaceCache,

        /// <summary>[Obsolete] This is a option that clears the Cache of all entries of the local player. Not used for a long time, so this is also obsolete.</summary>
        [System.Obsolete]
        RemoveCache,

        /// <summary>Adds the event to the Room cache.</summary>
        AddToRoomCache,

        /// <summary>Adds the event to the Room cache globally.</summary>
        AddToRoomCacheGlobal,

        /// <summary>Removes the event from the Room cache.</summary>
        RemoveFromRoomCache,

        /// <summary>Removes events of players who already left the room (cleaning up).</summary>
        RemoveFromRoomCacheForActorsLeft,

        /// <summary>Increase the index by one, for example to remove old events before adding new ones.</summary>
        SliceIncreaseIndex = 10,

        /// <summary>Set the index (e.g. to clean up and add new ones).</summary>
        SliceSetIndex,

        /// <summary>Remove cached events from a certain index.</summary>
        SlicePurgeIndex,

        /// <summary>Remove cached events up to (and including) a certain index.</summary>
        SlicePurgeUpToIndex,
    }
}
