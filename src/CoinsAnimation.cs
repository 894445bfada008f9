using UnityEngine;

public class CoinsAnimation : MonoBehaviour
{
    /// <summary>
    /// Shows the coins scaled by size, 1 being their normal size.
    /// </summary>
    public void Show(float size)
    {
        gameObject.SetActive(true);
        transform.localScale = new Vector3(size, size, size);
    }
}
