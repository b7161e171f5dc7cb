/*
 * Loads the Game scene in the background and switches to it about a second after loading is ready.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public float SCRW = 768f;
    public float SCRH = 1024f;
    public float curscrw, curscrh, SCALE;
    public int HILOMULT = 1;
    public static string HILOEXT = "LO";
    int phase = 0;
    float dt;
    float gptimer = 0f;
    AsyncOperation async;
    Texture2D tex = null;
    void Start()
    {
    }
    void Update()
    {
        dt = Time.deltaTime;
        // gptimer starts at 0, so phase 0 passes on the first frame.
        if (phase == 0)
        {
            gptimer -= dt;
            if (gptimer <= 0)
            {
                phase++;
            }
        }
        else if (phase == 1)
        {
            async = Application.LoadLevelAsync("Game");
			async.allowSceneActivation = false;
            phase++;
        }
        else if (phase == 2)
        {
			// With allowSceneActivation off, Unity holds progress at 0.9 until activation is
			// allowed, so reaching 0.9 marks the load as ready.
			if (async.progress >= 0.9f)
			{
				gptimer = 1f;
				phase++;
			}
        }
		else if (phase == 3)
		{
			gptimer -= dt;
			if (gptimer <= 0)
			{
				async.allowSceneActivation = true;
				phase++;
			}
		}
    }
    void OnDestroy()
    {
        Resources.UnloadAsset(tex);
        tex = null;
    }
}
