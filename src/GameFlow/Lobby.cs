using System.Xml.Serialization;

namespace Slots.GameFlow
{
    /// <summary>
    /// A lobby page; GameFlowData.ToGlobalGameFlow sets Scene from the scene name in the XML.
    /// </summary>
    public class Lobby
    {
        [XmlAttribute("Scene")]
        public string SceneName { get; set; }

        [XmlIgnore]
        public Scene Scene { get; set; }
    }
}
