// Stand-in for Facebook sharing (a sign-in service, not rebuilt): records and logs the feed it
// would post.
using UnityEngine;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
    public static FacebookManager Instance
    {
        get;
        private set;
    }

    public string feedLink;
    public string feedLinkName;
    public string feedPicture;
    public List<string> posted = new List<string>();

    private void Awake()
    {
        Instance = this;
    }

    public void PostFeed(string caption, string description)
    {
        posted.Add(caption + " | " + description + " | " + feedLink + " | " + feedLinkName + " | " + feedPicture);
        Debug.Log("Facebook feed: " + posted[posted.Count - 1]);
    }
}
