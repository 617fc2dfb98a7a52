// Stand-in for the Facebook SDK for Unity (FB, FBResult and the Facebook callback delegates): a local sign-in that answers
// its callbacks at once; nothing goes over a network.
using System;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = "";

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	// Signs in a local user with the scope asked for.
	public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
	{
		Console.WriteLine("FB.Login: " + scope);
		IsLoggedIn = true;
		UserId = "local-facebook-user";
		if (callback != null) callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\"}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = "";
	}

	// Forgets the session (for a fresh world).
	public static void Reset()
	{
		IsInitialized = false;
		Logout();
	}
}
