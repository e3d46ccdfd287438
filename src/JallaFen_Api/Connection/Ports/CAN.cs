namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    /// <summary>
    /// Port to a device reached over a CAN bus. This library reaches the device over Ethernet only,
    /// so no CAN port is ever connected.
    /// </summary>
    public abstract class CAN : Port
    {
    }
}
