/*
 * Backs the options panel. Start loads the saved control mode, sensitivity and volume into the
 * toggles and sliders and, on Android, shows a banner. The callbacks write each change back to
 * saveData. The plus and minus buttons step a slider by 0.2 and then save through the same setter
 * the slider uses.
 */
using UnityEngine;

public class NGUI_Opration : MonoBehaviour {

    //控制方式的切换
    public UIToggle[] m_controlButton;

    //灵敏度
    public UISlider m_sensitivity;

    //音量控制
    public UISlider m_voice;

    //灵敏度 Add Sub
    public UIButton[] m_sensitivityButton;

    //音量 Add Sub
    public UIButton[] m_voiceButton;




	// Use this for initialization
	void Start () {

        ReFreashSetInfo();

        if (Application.platform == RuntimePlatform.Android)
        {
            UseAndroidMethod.myuse.DisPlayBannerWithPosition(80, 1);
        }
	}

    //Callback
    public void setControlToGravity()
    {
		saveData.getInstance ().setIsGravity (true);
    }
    public void setControlToButton()
    {
		saveData.getInstance ().setIsGravity (false);
    }
    public void SetSensitivity()
    {
        // The 0 to 1 slider maps to a saved sensitivity of 0 to 3. For example, 0.6 saves 1.8, and
        // ReFreashSetInfo divides by 3 to restore it.
        saveData.getInstance().setDelicacy(m_sensitivity.value*3.0f);
    }
    public void AddSensitivityByButton()
    {
        m_sensitivity.value += 0.2f;

        SetSensitivity();
    }
    public void SubSensitivityByButton()
    {
        m_sensitivity.value -= 0.2f;

        SetSensitivity();
    }
    public void SetVoice()
    {
        saveData.getInstance().setSoundVolume(m_voice.value);

        // Volume is saved and also copied to GlobalVariate.musicVolume.
        GlobalVariate.musicVolume = m_voice.value;
    }
    public void AddVoiceByButton()
    {
        m_voice.value += 0.2f;

        SetVoice();
    }
    public void SubVoiceByButton()
    {
        m_voice.value -= 0.2f;

        SetVoice();
    }

    public void ReFreashSetInfo()
    {
        if (saveData.getInstance().getIsGravity() == true)
        {
            // Only the toggle for the saved mode is ticked.
            m_controlButton[0].value = true;
        }
        else
        {
            m_controlButton[1].value = true;
        }

        m_sensitivity.value = saveData.getInstance().getDelicacy() / 3.0f;

        m_voice.value = saveData.getInstance().getSoundVolume();
             
    }
}
