namespace Melvitia.Types
{
    /// <summary>
    /// Family of the recording device.
    /// </summary>
    public enum DevType
    {
        /// <summary>
        /// Members take the values 0 to 6 in this order, so reordering them changes their numbers.
        /// </summary>
        RShark,
        RSLogger,
        ULOGGER,
        MULTILOGGER,
        FrostTurt,
        Commeter,
        MSUnit
    }
}
