/*
 * Wraps the Facebook SDK. Initialize starts FB.Init, and both the init-complete and login
 * callbacks route to OnLoggedIn, which brags with any pending score. braggingScore is -1 when no
 * score is pending, and Brag resets it to -1 after opening the share page.
 */
using UnityEngine;
using Facebook;

public class FacebookController : Singleton<FacebookController> {
   private bool initialized;
   /// <summary>
   /// Values above -1 mark a pending score that the callbacks post once the SDK is ready.
   /// </summary>
   private int braggingScore = -1;

   public void Brag(int score) {
     braggingScore = score;
     Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&redirect_uri=http://facebook.com&link=http://facebook.com/SoulRushGamePage&picture=www.studio.example/SoulRush/152x152.png&caption=Can%20you%20beat%20my%20score?&name=Behold!%20My%20latest%20record%20on%20Soul%20Rush:%20" + score);

     braggingScore = -1;
   }

   public void Initialize() {
     FB.Init(OnInitializationComplete, OnHideUnity, null);
   }

   private void Login() {
     FB.Login("email,publish_actions", LoginCallback);
   }

   private void LoginCallback(FBResult result) {
     Debug.Log("LoginCallback");

     if (FB.IsLoggedIn) {
       OnLoggedIn();
     }
   }

   /// <summary>
   /// Freezes game time while the Facebook overlay hides the game and resumes it when the game is
   /// shown again.
   /// </summary>
   private void OnHideUnity(bool isGameShown) {
     Debug.Log("OnHideUnity");

     if (isGameShown) {
       Time.timeScale = 1;
     }

     else {
       Time.timeScale = 0;
     }
   }

   private void OnInitializationComplete() {
     Debug.Log("OnInitializationComplete");

     initialized = true;

     if (FB.IsLoggedIn) {
       Debug.Log("Already logged in.");
       OnLoggedIn();
     }

     if (braggingScore > -1) {
       Brag(braggingScore);
     }
   }

   private void OnLoggedIn() {
     Debug.Log("Logged in. ID: " + FB.UserId);
     
     if (braggingScore > -1) {
       Brag(braggingScore);
     }
   }
}
