// Plain stand-in for the EasyFontTextMesh text asset (a text mesh component from the Asset
// Store): only the text it shows.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text { get; set; }
}
