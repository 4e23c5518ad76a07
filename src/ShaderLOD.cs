/*
 * Sets the global shader LOD cap once, at Start, outside the editor: 300 when GameInfo reports
 * Medium quality or better, and 200 below that.
 */
using UnityEngine;

public class ShaderLOD : MonoBehaviour
{
    const int _highShaderValue = 300;
    const int _lowShaderValue = 200;

    public bool _forceFallback = false;
        
    void Start()
    {
        // In the editor, or when there is no GameInfo, the global LOD is left as it is.
        if(Application.isEditor)
        {
            // do nothing in editor
        }
        else if(GameInfo.hasInstance)
        {
            if(GameInfo.instance.qualityLevel >= QualityLevel.Medium)
            {
                Shader.globalMaximumLOD = _highShaderValue;
            }
            else
            {
                Shader.globalMaximumLOD = _lowShaderValue;
            }
        }
    }
}
