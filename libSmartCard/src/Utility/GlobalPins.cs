namespace libSmartCard.Utility
{
    /// <summary>
    /// The PINs and challenge-response keys of the card, from the PIN configuration.
    /// </summary>
    public class GlobalPins
    {
    }
}
