// Stand-in for Easy Font's text mesh (outside code): the text is what the label shows.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string	Text = "";
	public bool		IsSimpleText;
	public string	simpleTexture;

	public void SetSimpleTexture(string glyphs) { simpleTexture = glyphs; }
}
