/*
 * Holds the base url that WebCallJsonEngine prefixes to each call name, with no separator added.
 */
using System;

namespace Zaltanix.Core.Game.Server.Engine
{
    [Serializable]
    public class WebCallJsonEngineSettings
    {
        public string url;
    }
}
