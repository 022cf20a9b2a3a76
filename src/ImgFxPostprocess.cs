using UnityEngine;

/// <summary>
/// The camera's image effects, on while this component is enabled. The choice is stored under
/// pref_postprocessing and defaults to on.
/// </summary>
public class ImgFxPostprocess : MonoBehaviour
{
    void Awake()
    {
        enabled = PlayerPrefs.GetInt("pref_postprocessing", 1) == 1;
    }

    public bool GetPostprocessingState()
    {
        return enabled;
    }

    public void EnablePostprocessing()
    {
        SetPostprocessingState(true);
    }

    public void DisablePostprocessing()
    {
        SetPostprocessingState(false);
    }

    void SetPostprocessingState(bool state)
    {
        enabled = state;
        PlayerPrefs.SetInt("pref_postprocessing", state ? 1 : 0);
    }
}
