namespace TorvoTo.JallaFen.Api.Misc
{
    public enum InterfaceType
    {
        Ethernet,
        /// <summary>
        /// Stands for every interface type usable from outside
        /// </summary>
        [InternalUsage]
        External
    }
}
