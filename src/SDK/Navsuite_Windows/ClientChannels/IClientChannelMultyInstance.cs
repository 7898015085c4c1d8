namespace Torrimex.Navsuite.ClientChannels
{
    /// <summary>
    /// Allows client channels to be used for displaying multy instance data
    /// </summary>
    public interface IClientChannelMultyInstance
    {
        bool HasMultyInstances { get; }
        /// <summary>
        /// ClientChannel uses 0 when no instance ID is given. InstanceSorter orders by this value.
        /// </summary>
        byte InstanceID { get; }
    }
}
