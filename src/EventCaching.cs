/// <summary>Caching modes that define how the server stores an event.</summary>
/// <remarks>
/// This enumeration is used in RaiseEventOptions.
///
/// Caching modes to modify how a message is stored by the server.
/// The caching option allows to define operations to update the cache.
/// They are applied apply before sending the event.
/// The cache can be used to create a new state for clients who join a room later
/// or to modify events, so they are more useful for everyone.
/// The values are internally defined and transferred as byte, like the other enumerations that travel between peers.
///
/// Replacements in the cache usually happen if a for new event key (byte) is used.
/// The less impact a cache change has (on clients), the more lightweight is a new key.
/// Example: You have 3 events to share with all players (maybe as group).
/// Updating properties of players is a frequent operation (faster cache change), whereas
/// starting and ending turns is done rarely but should be everything clients remember.
/// When all players join a room, it's logical to make the property updates lightweight by using
/// EventCaching.AddToRoomCache and start / end turns with EventCaching.AddToRoomCacheGlobal.
/// Now, when a players joins, she will receive the player props update right away, not in the
/// order of setting the values. What matters is that the start and end of a turn are
/// properly set.
///
/// Note: EventCaching.AddToRoomCacheGlobal and RemoveFromRoomCacheGlobal are special. In a
/// room with exactly 1 user, these options Add and Remove an event from the cache that's used
/// to fill up the cache for joining users. In short: They take away or keep events you posted.
/// This makes EventCaching.AddToRoomCacheGlobal rather useful for properties of a single user:
/// Add the prop when you join a room and set it to null when you leave.
/// </remarks>
public enum EventCaching : byte
{
    /// <summary>(0) Default value (not sent). Do not store this event in the game state.</summary>
    DoNotCache,
    /// <summary>Cache message on the server to tie it to a user. Can be used to despawn (undo) instantiation messages!</summary>
    /// <remarks>Obsolete. Use AddToRoomCache..</remarks>
    [System.Obsolete]
    MergeCache,
    /// <summary>Cache message on the server as part of the Room State. Can be used to despawn (undo) instantiation messages!</summary>
    /// <remarks>Obsolete. Use AddToRoomCache..</remarks>
    [System.Obsolete]
    ReplaceCache,
    /// <summary>Remove messages from the server's cache. Can be used to despawn (undo) instantiation messages!</summary>
    /// <remarks>Obsolete. Use RemoveFromRoomCache..</remarks>
    [System.Obsolete]
    RemoveCache,
    /// <summary>Merge this event into the server state tied to this user. Will be appended or replace previous values.</summary>
    AddToRoomCache,
    /// <summary>Merge this event into the server game state globally. Will be appended or replace previous values.</summary>
    AddToRoomCacheGlobal,
    /// <summary>Remove events that are similar (sent with the same code and cacheSliceIndex).</summary>
    RemoveFromRoomCache,
    /// <summary>Remove events of the player who sent this. All caches with this event's cacheSliceIndex are cleaned up for the player.</summary>
    RemoveFromRoomCacheForActorsLeft,
    /// <summary>Set a new Cache Slice index. All following events will be cached in this slice.</summary>
    SliceIncreaseIndex = 10,
    /// <summary>Cleans the cache and puts following events in the specified slice.</summary>
    SliceSetIndex = 11,
    /// <summary>Purge a specific cache slice. Same as setting the index but leaving this cached.</summary>
    SlicePurgeIndex = 12,
    /// <summary>Purge all cache slices with lower or equal indexes.</summary>
    SlicePurgeUpToIndex = 13
}
