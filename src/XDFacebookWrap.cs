using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cached profile data for the player; _profile must be set before any getter is used or they
/// throw.
/// </summary>
public class FBPlayerInfo
{
	public Dictionary<string, object> _profile;
	public Texture _player_image;

	public string _user_id = string.Empty;

	public string _access_token = string.Empty ;
	public bool _is_logged_in;

	/// <summary>
	/// -1 means no score has been fetched.
	/// </summary>
	public int _score = -1;

	public string GetFirstName()
	{
		if(_profile.ContainsKey("first_name"))
		{
			return _profile["first_name"] as string;
		}

		return string.Empty;
	}

	public object GetInfoByKey(string info_key)
	{
		if(_profile.ContainsKey(info_key))
		{
			return _profile[info_key];
		}

		Debug.Log(info_key + " Was not cached in stored public profile");

		return null;
	}

	/// <summary>
	/// Only caches a key the first time; later values for the same key are ignored.
	/// </summary>
	public void CaceInfo(string info_id, object value)
	{
		if(!_profile.ContainsKey(info_id))
		{
			_profile[info_id] = value;
		}
	}
}

/// <summary>
/// Login wrapper whose static queries all report not initialised, not logged in and no popup, so
/// callers behave as if logged out.
/// </summary>
public class XDFacebookWrap : MonoBehaviour 
{

    private static XDFacebookWrap _running_instance = null;

	//Some default readily available public permissions
	//Default permission provided by fb
	public const string PUBLIC_PROFILE_PERMISSION = "public_profile";

	//Source: https://developers.facebook.com/docs/facebook-login/permissions
	public const string USER_FRIENDS_PERMISSION = "user_friends";
	//This gives you the player's email
	//Source: https://developers.facebook.com/docs/facebook-login/permissions
	public const string EMAIL_PERMISSION = "email";

	//Lets you post stuff to their timeline
	public const string PUBLISH_ACTIONS_PERMISSION = "publish_actions";

	//Allow your app to create and RSVP to events on the user's behalf.
	public const string CREATE_EVENT_PERMISSION = "create_event";

	//Provides access to the list of games the user plays. 
	public const string USER_GAMES_ACTIVITY_PERMISSION = "user_games_activity";

	//Provides access to the list of games the friend plays. 
	public const string FRIENDS_GAMES_ACTIVITY_PERMISSION = "friends_games_activity";

	private Dictionary<string, bool> _permissions_cache = new Dictionary<string, bool>();

    //Function call backs and member vars
    public delegate void PermissionCallback(bool permission_granted);
    private delegate void GotPermission();

    private bool _user_picture_loaded;
	private bool _user_name_loaded;
	private bool _is_popup = false;

	private int _number_of_coroutines = 0;

	private bool _fb_initialised = false;

	public bool _automatic_init = true;

	private FBPlayerInfo _player_info = new FBPlayerInfo();
    
	public static bool HasInit()
	{
		return false;
	}

	/// <summary>
	/// Always false here, so XDButton never blocks presses on this check.
	/// </summary>
	public static bool IsPopup()
	{
		return false;
	}

	public static bool HasLoggedIn()
	{
		return false;
	}

	/// <summary>
	/// Always returns null; callers must check before use.
	/// </summary>
	public static FBPlayerInfo GetPlayerInfo()
	{
		return null;
	}

    void Awake()
    {
    }

    public static void AskForPermission(string permission, PermissionCallback callback)
    {
    }

    public static bool PermissionGranted(string permission_id)
    {
        return false;
    }

    private void GetPermissions(GotPermission callback = null)
    {
    }

	//FB Events
	private void OnFBInitComplete()
	{
    }

    private void OnHideUnity(bool is_game_shown)
    {
    }

	public static void LogOut()
	{
	}

    public static bool HasNameLoaded()
    {
        return false;
    }

    public static bool HasLoadedUserImage()
    {
        return false;
    }

    public static void GetUserPicture(int width, int height, FBUtil.LoadPictureCallback callback)
    {
    }

    /// <summary>
    /// Each finished load decrements the running count; when it reaches zero the object is
    /// deactivated, and the count is clamped so extra finishes cannot drive it negative.
    /// </summary>
    IEnumerator LoadPictureEnumerator(string url, FBUtil.LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        yield return www;

        //call the callback with image
        callback(www.texture);

        _number_of_coroutines--;

        if (_number_of_coroutines <= 0)
        {
        	_number_of_coroutines = 0;
            //called when all coroutines have finished
            this.gameObject.SetActive(false);
        }
    }

    void OnPictureLoad(Texture player_tex)
    {
    }

    public static void PostToFeed(string link_caption, string link_description = "", string link="", string link_name="", string picture_url="")
    {
    }

    public static void GetPlayerScore(PlayerScoreCallback callback)
    {
    }

    public static void GetFriends(FriendCallback callback)
    {
    }

    public static void GetFriendLeaderBoard(FriendCallback callback)
    {
    }

    public class FBFriend
    {
        public string _name = string.Empty;
        public string _picture_url = string.Empty;
        public string _fb_id = string.Empty;
        public int _score = -1;

        //who knows what else is in there
        public Dictionary<string, object> _friend_data;

        public void SetPicture(SpriteRenderer sr)
        {
        }
    }

    //Call backs for FB for most popular calls
    public delegate void FriendCallback(List<FBFriend> friends);

    public delegate void PlayerScoreCallback(int score);
}
