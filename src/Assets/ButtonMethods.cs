/*
 * Holds handlers for menu buttons. Each handler plays a random click clip through the persistent
 * SuperManager, then changes a setting on it, loads a scene or toggles fullscreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonMethods : MonoBehaviour
{

    SuperManager super;
    public bool setScoreTexts;
    public AudioClip[] sounds;

    /// <summary>
    /// With setScoreTexts on, this fills the score labels. UpdateScoreText also clears the pending
    /// unlock message, so that message is shown only once.
    /// </summary>
    public void Start()
    {
        super = GameObject.Find("SuperManager").GetComponent<SuperManager>();
        if(setScoreTexts){
            super.UpdateScoreText();
        }
    }

    /// <summary>
    /// The clip is started before the load and plays from SuperManager's object, which is kept
    /// across scene loads.
    /// </summary>
    public void GotoScene(string s)
    {
        super.PlaySound(sounds);
        SceneManager.LoadScene(s);
    }

    public void setEasyButton(){
        super.PlaySound(sounds);
        super.SetEasy();
    }

    public void setStandardButton(){
        super.PlaySound(sounds);
        super.SetStandard();
    }

    public void setHardButton(){
        super.PlaySound(sounds);
        super.SetHard();
    }

    public void setSpecialButton(){
        super.PlaySound(sounds);
        super.SetSpecial();
    }

    /// <summary>
    /// Stores the chosen heart look; Manager applies it through CheckHunzvi when a round starts.
    /// </summary>
    public void hunz(bool b){
        super.PlaySound(sounds);
        super.hunzvi = b;
    }

    public void ToggleFullscreen(){
        super.PlaySound(sounds);
        Screen.fullScreen = !Screen.fullScreen;
    }


}
