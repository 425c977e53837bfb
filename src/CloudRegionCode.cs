/// <summary>Enumerates cloud hosting regions as supportd for Photon Cloud (and matches Photon Cloud's master server list).</summary>
public enum CloudRegionCode
{
    /// <summary>
    /// none = 4 fills the gap between jp (3) and au (5). Later names count up from au, so usw is 6
    /// and rue is 12.
    /// </summary>
    eu = 0, us, asia, jp, au = 5, usw, sa, cae, kr, @in, ru, rue, none= 4
}

/// <summary>Defines bit-flags you can combine to filter and send messages to specific cloud regions.</summary>
[System.Flags]
public enum CloudRegionFlag
{
    eu = 0x01, us = 0x02, asia = 0x04, jp = 0x08, au = 0x10, usw = 0x20, sa = 0x40, cae = 0x80, kr = 0x100, @in = 0x200, ru = 0x400, rue = 0x800
}
