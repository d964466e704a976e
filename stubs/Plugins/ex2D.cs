// Stand-in for the ex2D v1.x sprite plug-in: not its code. Sprites keep what they show (atlas,
// index, colour, scale, text) and draw nothing.
using UnityEngine;

/// A sprite atlas: the names of its sprites, by index.
public class exAtlas : ScriptableObject
{
    public string[] spriteNames = new string[0];

    public int GetIndexByName(string name) { return System.Array.IndexOf(spriteNames, name); }
}

public class exPlane : MonoBehaviour
{
    public MeshFilter meshFilter;

    public Camera renderCamera { get; set; }

    public void UpdateMesh(Mesh mesh)
    {
    }
}

public class exSpriteBase : exPlane
{
    public Vector2 scale = new Vector2(1, 1);
}

public class exSprite : exSpriteBase
{
    [SerializeField] Color m_color = Color.white;
    [SerializeField] exAtlas m_atlas;
    [SerializeField] int m_index = -1;

    public Color color { get { return m_color; } set { m_color = value; } }
    public exAtlas atlas { get { return m_atlas; } }
    public int index { get { return m_index; } }

    public void SetSprite(exAtlas atlas, int index) { SetSprite(atlas, index, true); }

    public void SetSprite(exAtlas atlas, int index, bool useSpriteSize)
    {
        m_atlas = atlas;
        m_index = index;
    }
}

public class exSpriteFont : exSpriteBase
{
    public string text = "";
    public Color topColor = Color.white;
    public Color botColor = Color.white;
}
