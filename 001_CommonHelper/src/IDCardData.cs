namespace CommonHelper
{
    /// <summary>
    /// Handler signature called with the card data once a card read completes.
    /// </summary>
    public delegate void ReadCardCompletedHandel(IDCardData idCard);
}
