/*
 * Each frame sets the directional light's intensity to the main camera's
 * PostProcessTransition.Timeofday, capped at intensityCap, and uses that value for shadow strength
 * too. A saved day count of 10 sets the cap to 0.4 and 11 sets it to 0.6. On day 11 shadow
 * strength is lowered by shadowReducer, with a floor of 0.
 */
using UnityEngine;

public class LightIntensity : MonoBehaviour
{
    private Light directionalLight;
    private PostProcessTransition postProcessTransition;
    public float intensityCap;
    public float t;
    public float shadowReducer;
    // Use this for initialization
    void Start()
    {
        directionalLight = GetComponent<Light>();
        postProcessTransition = Camera.main.GetComponent<PostProcessTransition>();
        // Overwrites any inspector value with 0.3.
        shadowReducer = .3f;
    }

    // Update is called once per frame
    void Update()
    {
        // On other days the cap keeps whatever value it last had.
        if(PlayerPrefs.GetInt(PlayerPrefsController.dayCount)==10)
        {
            intensityCap = .4f;
        }
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 11)
        {
            intensityCap = .6f;
        }

        t = postProcessTransition.Timeofday;
        if (t > intensityCap)
        {
            t = intensityCap;
        }
        directionalLight.intensity = t;
        if (PlayerPrefs.GetInt(PlayerPrefsController.dayCount) == 11)
        {
            // On day 11 with Timeofday 0.8, intensity is capped to 0.6 and shadows get 0.3; with
            // Timeofday 0.2, intensity is 0.2 and 0.2 − 0.3 clamps shadows to 0.
            t = t - shadowReducer;
            if (t < 0)
            {
                t = 0;
            }
        }
        directionalLight.shadowStrength = t;


    }



}
