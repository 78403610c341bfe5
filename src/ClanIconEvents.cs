/// <summary>
/// Values are implicit, 0 to 4, so add new members at the end to keep the existing numbers.
/// </summary>
public enum ClanIconEvents
{
    PurchasedClan, // play popup only
    ChangedClan, // play popup and transition
    NoCoinToPurchaseClan, // don't deduct coin, not enough coin
    LoadingScreenUnlockClanIcon, // grant unlock individual icon only
    NoDiscoveredYet
}
