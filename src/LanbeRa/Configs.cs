/*
 * Groups string constants naming configs, so callers share one spelling of each name.
 */
using System.Xml.Serialization;

namespace LanbeRa
{
    public class Configs
    {
        // config name
        public const string Player = "Player";
        public const string MissionConfig = "MissionConfig";
        public const string StoreConfig = "StoreConfig";
    }
}
