namespace Telerik.Web.UI.SpamProtection.AutoBotDiscovery.Strategies
{
    /// <summary>
    /// A strategy of <see cref="AutoBotDiscoveryProtector"/>: a spam protector that tells a bot by
    /// the way it posts the form.
    /// </summary>
    public interface IAutoBotDiscoveryStrategy : ISpamProtector
    {
    }
}
