/*
 * Contract that reports whether a funnel applies and, if so, its id.
 */
namespace Zaltanix.Core.Game.Configs
{
    public interface IFunnelSystem
    {
        bool HasFunnel { get; }
        string FunnelId { get; }
    }
}
