// Stand-in for NGUI's widgets (NGUI can't be had here): they hold what the game sets on them and
// draw nothing; a click reaches UIButton through the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled = true;

    protected void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;

    public int width = 100;

    public int height = 100;
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
    public static readonly List<UIRoot> list = new List<UIRoot>();

    protected void Awake()
    {
        list.Add(this);
    }

    protected void OnDestroy()
    {
        list.Remove(this);
    }
}

public static class NGUITools
{
    /// <summary>
    /// Clones the prefab under the parent, on the parent's layer, at the parent's origin.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var child = (GameObject)Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3();
        child.transform.localRotation = Quaternion.identity;
        child.transform.localScale = new Vector3(1f, 1f, 1f);
        child.layer = parent.layer;
        return child;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
        {
            if (camera.gameObject.layer == layer)
            {
                return camera;
            }
        }
        return null;
    }
}
