namespace MyGame
{
    /// <summary>
    /// Layout of AdvertiseForm. The values are 1-based positions in the form's mode objects.
    /// </summary>
    public enum AdvertiseType
    {
        PurchaseCoin = 1,
        PurchaseRightAnswer,
        PurchaseDiamond,
        SecondChance
    }
}
