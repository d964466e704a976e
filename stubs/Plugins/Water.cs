// Stand-in for Unity 4 Standard Assets' water script: not its code. It renders nothing; the game
// sets its reflection texture size.
using UnityEngine;

public class Water : MonoBehaviour
{
    public int m_TextureSize = 256;
}
