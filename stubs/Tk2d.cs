// Stand-in for the 2D Toolkit (tk2d) plug-in: sprites by name only (the art is missing, so every
// sprite is blank), text meshes, and buttons that send their message to a target when tapped.
using System;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData
{
    public tk2dSpriteDefinition[] spriteDefinitions;

    public int GetSpriteIdByName(string name)
    {
        return Array.FindIndex(spriteDefinitions, d => d.name == name);
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Color color = Color.white;

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return Collection.spriteDefinitions[spriteId]; }
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    public void SetSprite(string spriteName)
    {
        int id = Collection.GetSpriteIdByName(spriteName);
        if (id < 0)
        {
            Debug.LogError("tk2d: no sprite named " + spriteName);
            return;
        }
        spriteId = id;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
}

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = string.Empty;

    /// <summary>
    /// A tap reaches the target only while the button is enabled and active.
    /// </summary>
    public bool Tap()
    {
        if (!isActiveAndEnabled)
        {
            return false;
        }
        targetObject.SendMessage(messageName);
        return true;
    }
}
