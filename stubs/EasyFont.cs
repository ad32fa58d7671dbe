// Stand-in for Easy Font's text mesh (outside code): the text is what the label shows.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string	Text = "";
	public bool		IsSimpleText;
	internal string	glyphs;

	public void SetSimpleTexture(string glyphs) { this.glyphs = glyphs; }
}
