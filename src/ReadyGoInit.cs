/*
 * Plays a ready-and-go intro. setLabel sets the ready texture, then places and fills the chapter
 * labels and starts a coroutine. The coroutine plays two sounds one second apart, raises
 * ReadyGoEnd a second later and hides this object.
 */
using UnityEngine;
using System.Collections;

public class ReadyGoInit : MonoBehaviour
{
    public Camera cameraOthSize;
    public GameObject ChapterLabel;
    public GameObject ChapterLabelBG;
    public GameObject ChapterImg;
    public GameObject ChapterNameLabel;
    public Material ChangeMaterial;
    public Texture ReadyTexture;

    /// <summary>
    /// The event is static, so handlers subscribe once for every instance and stay attached until
    /// they are removed.
    /// </summary>
    public static event System.EventHandler ReadyGoEnd;

    void Start()
    {
        ChangeMaterial.mainTexture = ReadyTexture;
    }

    public void setLabel(string chapter_no, string chapter_name)
    {
        ChangeMaterial.mainTexture = ReadyTexture;
        // The background's x is the image's x plus its sprite width plus 40, so the labels follow
        // the image's width.
        ChapterLabelBG.transform.localPosition = new Vector3(ChapterImg.transform.localPosition.x + ChapterImg.GetComponent<UISprite>().width + 40f, 200f, 0);
        ChapterLabel.transform.localPosition = new Vector3(ChapterLabelBG.transform.localPosition.x - 1, 199f, -1);
        ChapterLabel.GetComponent<UILabel>().text = chapter_no;
        ChapterNameLabel.GetComponent<UILabel>().text = chapter_name;
        StartCoroutine(ReadyAction());
    }

    IEnumerator ReadyAction()
    {
        SoundManager.PlaySound(Sound.EFF_STU_RDY);
        yield return new WaitForSeconds(1f);
        SoundManager.PlaySound(Sound.EFF_STU_GO);
        yield return new WaitForSeconds(1f);
        
        // Handlers receive this component as sender and null as the event args.
        if (null != ReadyGoEnd)
            ReadyGoEnd(this, null);

        gameObject.SetActive(false);
    }
}
