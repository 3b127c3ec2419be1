/*
 * Serializable list of funnel names; a user's funnel number is an index into it.
 */
using System;

namespace Zaltanix.Core.Game.Funnel
{
    [Serializable]
    public class FunnelSettings
    {
        public string[] funnelNames;
    }
}
