using UnityEngine;

/// <summary>
/// Shows a captured picture with a link to its file and a share button. It destroys the texture
/// when disabled, so Show takes charge of the texture passed in.
/// </summary>
public class PictureWindow : MonoBehaviour
{
    public UITexture uiTexture;
    public UIButtonLink link;
    public GameObject buttonBar;
    public GameObject messageBar;
    public GameObject messageOk;
    public UILabel messageLabel;
    public UILabel caption;

    private Texture2D texture;

    public void Show(Texture2D tex, string path)
    {
        uiTexture.mainTexture = tex;
        texture = tex;
        link.url = "file://" + path;
        GameObject.FindWithTag("Settings").SendMessage("ShowPicture");
    }

    public void ShareButton()
    {
        UM_ShareUtility.ShareMedia("My Block Story world", "This is my world", texture);
    }

    public void OnDisable()
    {
        if (texture != null)
        {
            Debug.Log("Destroy the texture");
            uiTexture.mainTexture = null;
            Destroy(texture);
            texture = null;
        }
    }
}
