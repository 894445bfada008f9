using System.Xml.Serialization;

namespace Slots.GameFlow
{
    /// <summary>
    /// A slot game; the XML names its scene, and GameFlowData.ToGlobalGameFlow sets Scene from it.
    /// </summary>
    public class Game
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute("Scene")]
        public string SceneName { get; set; }

        public Splash Splash { get; set; }

        [XmlIgnore]
        public Scene Scene { get; set; }
    }
}
