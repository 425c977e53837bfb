/// <summary>Available connection states for the realtime client which handles the socket communication.</summary>
public enum ConnectionState
{
    /// <summary>No connect done or one ends. Once connected, the client can end up in Disconnected due to timeout or Exception (which also clears the state on connect).</summary>
    Disconnected = 0,

    /// <summary>Not used at the moment.</summary>
    Connecting = 1,

    /// <summary>Connected and ready for operation.</summary>
    Connected = 2,

    /// <summary>Not used at the moment.</summary>
    Disconnecting = 3,

    /// <summary>When the client is initialized, the client initializes itself which makes it unavailable for operation.</summary>
    InitializingApplication = 4
}
