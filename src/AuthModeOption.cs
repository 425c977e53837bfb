/// <summary>Options to define how Authentication is handled in the PUN client.</summary>
public enum AuthModeOption
{
    /// <summary>Uses the join-process to authenticate. This is the default setting and compatible with previous PUN.</summary>
    Auth = 0,

    /// <summary>Uses a single (table) service to authenticate, then switches to the assigned Game Server without breaking its connection.</summary>
    AuthOnce = 1,

    /// <summary>Creates an encrypted channel to the Name Server, to authenticate users more securely.</summary>
    AuthOnceWss = 2
}
