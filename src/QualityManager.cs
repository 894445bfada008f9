/*
 * Once, when the surviving instance awakes, picks a quality level from the larger screen side and
 * the system memory. For example, 1920x1080 gives 2; 1024x768 with more than 600 MB gives 1;
 * anything else gives 0.
 */
using UnityEngine;

public class QualityManager : BaseGenericSingleton<QualityManager>
{
    protected override void UniqueAwake()
    {
        base.UniqueAwake();
        var pixelSize = Mathf.Max(Screen.width, Screen.height);
        if (pixelSize > 1400)
        {
            QualitySettings.SetQualityLevel(2);
        }
        else if (pixelSize > 680 && SystemInfo.systemMemorySize > 600)
        {
            QualitySettings.SetQualityLevel(1);
        }
        else
        {
            QualitySettings.SetQualityLevel(0);
        }
    }
}
