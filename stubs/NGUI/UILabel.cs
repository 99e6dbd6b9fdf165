// Stand-in for NGUI's UILabel (the asset's own file is not in this project): the text and colour it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = new Color(1, 1, 1);
}
