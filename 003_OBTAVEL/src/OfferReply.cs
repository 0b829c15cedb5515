namespace OBTAVEL
{
    /// <summary>
    /// A scene offer's answer on a scene switch: Break ends the asking (the offer took the switch),
    /// Continue and NopeDok let the next offer be asked.
    /// </summary>
    public enum OfferReply
    {
        Continue,
        Break,
        NopeDok,
    }
}
