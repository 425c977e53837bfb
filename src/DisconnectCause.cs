/// <summary>
/// Cause for a disconnect of the realtime client. Used in: OnDisconnect().
/// </summary>
public enum DisconnectCause
{
    // server-side issues:
    /// <summary>Got disconnected by the Photon server in OnOperationResponse(). Used in: OnOperationResponse.</summary>
    /// <remarks>It makes sense to check what happened on server side (that logic reacts inside of OperationResponse).</remarks>
    DisconnectByServerLogic = 1043,

    /// <summary>Used in: OnOperationResponse.</summary>
    DisconnectByServerUserLimit = 1042, //maximum CCU limit reached

    /// <summary>The client disconnected due to not sending client-alive messages/pings with enough frequency.</summary>
    /// <remarks>Either PhotonPeer.KeepAliveInBackground was set to 0 or the client was busy with other things.</remarks>
    DisconnectByClientTimeout = 1040,
    /// <summary>Timeout disconnect by the server.</summary>
    /// <remarks>The realtime server will disconnect inactive clients after a (configurable) time.</remarks>
    DisconnectByServerTimeout = 1041,

    // DNS issues:
    // There are issues which "feel" like the DNS issues:
    // InvalidRegion and SecurityExceptionOnConnect.
    // They look like they arise in DNS resolution but it may involve other layers.

    /// <summary>Unable to connect to resolved (cloud) endpoint (using IP and port).</summary>
    /// <remarks>
    /// This is shown when PhotonPeer.Connect* fails. Most likely cause for this is that the target machine
    /// won't respond to Photon's network traffic - by default on ports 2xxxx (27xxx, 28xxx and 29xxx for UDP and 19xxx for TCP).
    /// </remarks>
    ExceptionOnConnect = 1023,

    /// <summary>Connecting to a cloud region failed. In the client callback OnRegionListReceived() check the RegionHandler for details.</summary>
    InvalidRegion = 32756, // 0x00007FF4

    /// <summary>The security settings on target machine don't allow Photon to connect (on various ports).</summary>
    /// <remarks>
    /// This is shown when PhotonPeer.Connect* gets a SecurityException. Make sure the target machine provides a
    /// policy-file-server for the Unity case or that it opens ports 943 for TCP and UDP to provide a policy response
    /// to clients.
    /// </remarks>
    SecurityExceptionOnConnect = 1022,

    // local issues:

    /// <summary>Local issue only: internal exception caught in low level communication (receive) routine of PhotonPeer.</summary>
    InternalReceiveException = 1039,

    /// <summary>The authentication ticket expired; the client has to authenticate again.</summary>
    AuthenticationTicketExpired = 32753,

    /// <summary>The Photon Cloud subscription's Concurrent User Limit got reached (or temporarily exceeded). Identify situation via OnConnectFailed/ JoinRandomGameFailed.</summary>
    MaxCcuReached = 32757, // 0x00007FF5

    /// <summary>The authentication values were rejected by the server.</summary>
    InvalidAuthentication = 32767, // 0x00007FFF

    // local exceptions

    /// <summary>This might happen when you manipulate thr PhotonPeer.SentData in OnEvent or OnOperationResponse. Are you messing with two instances of PhotonPeer?</summary>
    Exception = 1026, // 0x00000402
}
