/*
 * Drives the in-game HUD labels. Start places the score label near the bottom of the camera view
 * and switches it to simple-texture digits. The other methods set or blank the score and stage
 * texts, and SetStage also replays the object's animation.
 */
using UnityEngine;

public class Menu_HUD : MonoBehaviour
{
    public EasyFontTextMesh lblScore;
    public EasyFontTextMesh lblStageName;
    public EasyFontTextMesh lblStageText;

    float stageTxtDuration = 0f;

    void SetPos(Transform t, Vector2 p)
    {
        t.localPosition = new Vector3(p.x, p.y, t.localPosition.z);
    }

    void Start()
    {
        SetPos(lblScore.transform, new Vector2(0, PlayerCamera.CameraWorldHeight * -0.85f));
        lblScore.IsSimpleText = true;
        lblScore.SetSimpleTexture("0123456789");
    }


    System.Collections.IEnumerator FontPatch()
    {
        lblScore.Text = "0123456789";
        yield return new WaitForSeconds(0.2f);
        lblScore.Text = "0";
    }



    public void SetScore(int score)
    {
        lblScore.Text = score + "";
    }

    public void HideScore()
    {
        // Blanking writes a single space rather than an empty string, as HideStage does.
        lblScore.Text = " ";
    }

    public void SetStage(int stage, string txt)
    {
        lblStageName.Text = "stage " + stage;
        lblStageText.Text = txt;
        animation.Play();
    }

    public void HideStage()
    {
        lblStageName.Text = " ";
        lblStageText.Text = " ";
    }
}
