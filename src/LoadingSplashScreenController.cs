/*
 * Fills a loading bar while ScenesManager loads a level and removes itself when LevelLoaded fires.
 * It is kept across the scene change so it outlives the scene that showed it.
 */
using Slots.GameFlow;
using UnityEngine;

public class LoadingSplashScreenController : MonoBehaviour
{
    private const float FAKE_PROGRESS_DELTA = 0.003f;
    private ScenesManager scenesManager;

    [SerializeField]
    protected UIHorizontallyScaleScrollBar scrollBar;

    protected void FixedUpdate()
    {
        if (scrollBar.Value <= 1)
        {
            var levelLoadingProgress = 0f;
            if (scenesManager != null)
            {
                levelLoadingProgress = scenesManager.LevelLoadingProgress;
            }
            // Real progress replaces the bar only when it is ahead, so the bar never moves back;
            // otherwise it creeps by 0.003 per fixed step. From 0 it passes 1 after 334 steps, and
            // the outer check then stops updates.
            if (levelLoadingProgress > scrollBar.Value)
            {
                scrollBar.Value = levelLoadingProgress;
            }
            else
            {
                scrollBar.Value += FAKE_PROGRESS_DELTA;
            }
        }
    }

    protected void Start()
    {
        scenesManager = ScenesManager.Instance;
        scenesManager.LevelLoaded += ScenesManager_LevelLoaded;
        DontDestroyOnLoad(gameObject);
    }

    protected void OnDestroy()
    {
        if (scenesManager != null)
        {
            scenesManager.LevelLoaded -= ScenesManager_LevelLoaded;
        }
    }

    private void ScenesManager_LevelLoaded()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
