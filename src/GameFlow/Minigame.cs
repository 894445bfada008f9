using System.Xml.Serialization;

namespace Slots.GameFlow
{
    /// <summary>
    /// A bonus minigame; Ad marks those that may also be played in ad mode.
    /// </summary>
    public class Minigame
    {
        [XmlAttribute("Scene")]
        public string SceneName { get; set; }

        [XmlAttribute]
        public bool Ad { get; set; }

        [XmlIgnore]
        public Scene Scene { get; set; }
    }
}
