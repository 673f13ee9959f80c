/*
 * Opens web pages when links are clicked in a LinkImageText on the same GameObject, mapping each
 * href name to a page.
 */
using UnityEngine;

public class testHref : MonoBehaviour {

    public LinkImageText       textPic;

    // Use this for initialization
    void Awake () {
        // Replaces any inspector assignment with the component on this GameObject, so one must be
        // present there.
        textPic  = GetComponent<LinkImageText>();
    }

    /// <summary>
    /// Listening only while enabled, paired with the removal in OnDisable, stops repeated enable
    /// cycles from adding the handler twice.
    /// </summary>
    void OnEnable()
    {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName)
    {
        // link1 and link6 open the same page, as do link2 and link5. Unknown names only log.
        switch (hrefName)
        {
            case "link1":
                Application.OpenURL("http://www.tvchannel.example/goldrush/the-game/terms-of-use");
                break;
            case "link2":
                Application.OpenURL("http://www.tvchannel.example/goldrush/the-game/privacy-policy");
                break;
            case "link3":
                Application.OpenURL("http://www.tvchannel.example/competition-general-terms-and-conditions/");
                break;
            case "link4":
                Application.OpenURL("http://www.tvchannel.example/goldrush");
                break;
            case "link5":
                Application.OpenURL("http://www.tvchannel.example/goldrush/the-game/privacy-policy");
                break;
            case "link6":
                Application.OpenURL("http://www.tvchannel.example/goldrush/the-game/terms-of-use");
                break;
            default:
                Debug.Log("No link");
                break;
        }
    }
}
