// Stand-in for Unity's UnityEngine.Camera, GUILayer and LayerMask (no renderer here): world units
// are pixels from the centre of the screen.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
        }
    }

    public sealed class GUILayer : Behaviour
    {
    }

    public static class LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }
    }
}
