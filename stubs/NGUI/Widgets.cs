// A small replacement for the NGUI interface kit, written from the game's calls: widgets keep
// what they are given (nothing is drawn); progress bars keep their value between 0 and 1.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public float fillAmount = 1;
}

public class UIProgressBar : MonoBehaviour
{
    float _value;
    public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIButton : MonoBehaviour { }
