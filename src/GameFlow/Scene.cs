using System.Xml.Serialization;

namespace Slots.GameFlow
{
    /// <summary>
    /// A Unity scene of the game flow; AssetBundleContainer names the bundle that holds it and is
    /// empty for a scene built into the player.
    /// </summary>
    public class Scene
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string AssetBundleContainer { get; set; }

        public bool HasAssetBundleContainer
        {
            get { return !string.IsNullOrEmpty(AssetBundleContainer); }
        }
    }
}
