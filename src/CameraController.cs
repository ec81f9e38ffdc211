/*
 * Runs once in Awake: publishes itself through get, sorts the screen aspect into ScreenType 1 to
 * 3, sets anti-aliasing when isAnti is on, and applies the orthographic size.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public static CameraController get;

    private float orthographicSize;
    public float BaseOrthographicSize = 3.5f;
    public bool isAnti = true;

    public int ScreenType = 1;

    void Awake() {
        get = this;
        orthographicSize = BaseOrthographicSize;
        orthographicSize = GetComponent<Camera>().orthographicSize;

        float a = Screen.width * 1.0f / Screen.height;
        // Folding the ratio to at least 1 treats portrait and landscape alike; 1080x1920 gives
        // 0.5625, which inverts to about 1.78, so ScreenType is 2.
        a = a >= 1 ? a : 1 / a;
        if (a <= 1.5f) {
            ScreenType = 1;
            if (isAnti) {
                QualitySettings.antiAliasing = 2;
            }
            
        } else if (a <= 1.9f) {
            ScreenType = 2;
            if (isAnti) {
                QualitySettings.antiAliasing = 4;
            }   
        } else {
            ScreenType = 3;
            if (isAnti) {
                QualitySettings.antiAliasing = 4;
            }
            orthographicSize = 4;
        }

        GetComponent<Camera>().orthographicSize = orthographicSize;
    }

    void Start () {
    }
}
