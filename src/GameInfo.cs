using UnityEngine;

// one-off component that picks the quality level at boot time.
public class GameInfo : SingletonBehaviour<GameInfo>
{
    public QualityLevel qualityLevel = QualityLevel.Medium;

    public override void Awake()
    {
        base.Awake();

        // the Editor keeps the default "Medium" quality
        if (Application.isEditor)
        {
        }
        else
        {
            // Player builds always start at Low; only the Editor keeps the inspector value.
            qualityLevel = QualityLevel.Low;
        }
    }
}
