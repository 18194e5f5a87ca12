using UnityEngine;

/// <summary>
/// Made by Initiate.Fade: covers the screen with fadeColor, loads fadeScene once opaque, then fades
/// back out in the new scene and destroys itself.
/// </summary>
public class Fader : MonoBehaviour
{
    [HideInInspector]
    public bool start = false;
    [HideInInspector]
    public float fadeDamp = 0.0f;
    [HideInInspector]
    public string fadeScene;
    [HideInInspector]
    public Color fadeColor;

    float alpha = 0;
    bool loaded = false;

    void Start ()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update ()
    {
        if (!start)
            return;

        //  Alpha moves fadeDamp a second: up to opaque, then down once the scene is loaded
        if (!loaded)
        {
            alpha = Mathf.Clamp01(alpha + fadeDamp * Time.deltaTime);
            if (alpha == 1)
            {
                loaded = true;
                Application.LoadLevel(fadeScene);
            }
        }
        else
        {
            alpha = Mathf.Clamp01(alpha - fadeDamp * Time.deltaTime);
            if (alpha == 0)
                Destroy(gameObject);
        }
    }

    void OnGUI ()
    {
        GUI.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
    }
}
