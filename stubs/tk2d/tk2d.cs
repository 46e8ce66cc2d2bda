// Stand-in for the 2D Toolkit (tk2d) sprite and UI package: sprites keep their colour and sprite
// id, text meshes their text, colour and maxChars; nothing is drawn. A tk2dUIItem sends its down,
// up and click messages to its target when the host presses or releases it.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public int spriteId;

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
    /// <summary>Characters shown; the rest of a longer text is cut off.</summary>
    public int maxChars = 16;
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = string.Empty;
    public string SendMessageOnUpMethodName = string.Empty;
    public string SendMessageOnClickMethodName = string.Empty;

    /// <summary>False while the object is inactive or its BoxCollider is disabled.</summary>
    public bool isUsable
    {
        get
        {
            BoxCollider box = GetComponent<BoxCollider>();
            return gameObject.activeInHierarchy && (box == null || box.enabled);
        }
    }

    public void SimulateDown()
    {
        Send(SendMessageOnDownMethodName);
    }

    public void SimulateUp()
    {
        Send(SendMessageOnUpMethodName);
    }

    public void SimulateClick()
    {
        Send(SendMessageOnClickMethodName);
    }

    private void Send(string methodName)
    {
        if (isUsable && sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName, this);
    }
}
