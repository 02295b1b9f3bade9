// Stand-in for the NGUI plug-in's widgets, which no registry serves: each keeps what it would draw.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIImageButton : MonoBehaviour
{
    public System.Action OnMouseClick;
}
