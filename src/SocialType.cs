/// <summary>
/// Seven link kinds, numbered zero to six in declared order.
/// </summary>
public enum SocialType
{
    Twitter,
    Discord,
    Telegram,
    Instagram,
    Reddit,
    Github,
    Website,
}
