/*
 * A click opens the configured address, looked up as a language key when localized is set.
 */
using UnityEngine;
using Common;
public class OpenURLButton : MonoBehaviour
{
    public string url = "http://publisher.example/news.php?m=policy";
    public bool localized = false;

    void OnClick()
    {
        Application.OpenURL(localized?Language.Get(url):url);
    }
}
