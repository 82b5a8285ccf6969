// Stand-in for NGUI, the UI toolkit, and its mini map: the fields that this project sets and reads.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIButton : MonoBehaviour
{
    public string normalSprite;
}

public class UITexture : MonoBehaviour
{
    public Texture2D mainTexture;
}

public class UIMiniMap : MonoBehaviour
{
    public Transform target;
}
