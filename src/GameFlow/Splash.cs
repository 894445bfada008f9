using System.Xml.Serialization;

namespace Slots.GameFlow
{
    /// <summary>
    /// The picture shown when a game is unlocked: a prefab in an asset bundle.
    /// </summary>
    public class Splash
    {
        [XmlAttribute]
        public string PrefabName { get; set; }

        [XmlAttribute]
        public string AssetBundle { get; set; }
    }
}
