/*
 * Counts frames each Update and, once more than updateInterval seconds of real time pass, turns
 * the count into FPS and milliseconds per frame, shows them with the screen size in a hidden
 * GUIText created on first use, then restarts the count. OnDisable destroys that object, so a
 * later Update creates a new one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPSCounter : MonoBehaviour
{
    private const bool DRAW_FPS = true;

    public static FPSCounter Instance;

    float updateInterval = 1;

    GUIText gui;

	[HideInInspector]
    public float fps;
    double lastInterval;
    int frames = 0;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void OnDisable()
    {
        if (gui)
        {
            DestroyImmediate(gui.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        ++frames;

        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {

            if (gui == null)
            {
                GameObject go = new GameObject("FPS Display", typeof(GUIText));
                // The flags keep the helper object out of the editor's hierarchy and inspector and
                // out of saved scenes.
                go.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.DontSave;
                go.transform.position = Vector3.zero;
                gui = go.guiText;
                gui.pixelOffset = new Vector2(20, 50);
            }

            // For example, 75 frames over 1.25 seconds gives 60 FPS and about 16.7 ms per frame.
            fps = frames / (float)(timeNow - lastInterval);
            float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
            if (gui != null)
                gui.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS   " + Screen.width + "x" + Screen.height;
            frames = 0;
            lastInterval = timeNow;
        }

    }
}
