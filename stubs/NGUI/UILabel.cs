// Stand-in for NGUI's UILabel: the text, depth and alpha that the screens set. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
    public int depth;
    public float alpha = 1f;
}
